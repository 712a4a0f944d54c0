/*
 * Builds part of the cope pattern library and supplies the delegates those patterns call. Each
 * builder method reuses the shared mBuildCopePattern field: it creates a CopePattern, adds profile
 * patterns, edge-component expressions, span mappers and delegates, then calls AddPattern, or
 * AddSquareNotch for the notch patterns. Later, the match delegates get the extracted edges keyed
 * by face and decide whether a cope fits a pattern. The bounds, set and get delegates move values
 * between cope variables and the pattern's edge components.
 * BuildNotchSquareCornerRatholeComponents fills the profile fields that the square-notch rathole
 * builders read, so it must run before BuildNotchSquareCornerRatholeLibrary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.Shared.Geometry;

namespace TALLENEX.Applications.Cam
{
    public partial class CopeLibrary
    {
        #region MitreLibrary

            /// <summary>
            /// Match test for mitre patterns. It returns true only when the cope lies at the piece
            /// end, passes the mitre test and passes the bevel test. Only the first edge in each
            /// face's list is checked, so any list present for WebFront, WebRear, TopFlange or
            /// BotFlange must hold at least one edge. If cope.PieceView is null, all three results
            /// stay false and the method returns false.
            /// </summary>
            public bool DelegateMatch_Mitre( Dictionary<FaceType, List<Edge2D>> extractedCopeEdges, CopePattern copePattern,
                                                         Cope cope, CopeSide copeSide, List<System.ValueType> delegateParams)
            {

                // Delegate Params
                if (delegateParams.Count < 3)
                {
                    // delegateParams must hold at least three boxed bools, in this order:
                    // mitre-at-ends, bevel inhibits match, bevel requires match. Any entries after
                    // the third are ignored.
                    throw new Exception("DelegateMatch_Mitre - Incorrect number of params");
                }
                bool mitreAtEnds = (bool)delegateParams[0];
                bool bevelInhibitsrMatch = (bool)(delegateParams[1]);
                bool bevelRequiresMatch = (bool)(delegateParams[2]);

                // These results start false and are only set inside the PieceView check below, so
                // a missing PieceView leaves the match false.
                bool matchResult_IsAtEndOfPiece = false;
                bool matchResult_IsSimpleMitreEnd = false;

                bool matchResult_NotBeveled = false;


                // End Location
                PieceView pieceViewC = cope.PieceView;
                if (pieceViewC != null)
                {
                    // The end tested is X = 0 for the left side and X = PieceLength for any other
                    // side. For example, Right on a 6000 piece compares against 6000.
                    double valueEnd = copeSide == CopeSide.Left ? 0 : pieceViewC.PieceLength;

                    // Match if is at end-of-piece
                    if (pieceViewC.HasFlanges())
                    {
                        // Flange faces count only when the piece has flanges. The results are
                        // ORed, so one endpoint of one face's first edge within tolerance is
                        // enough.
                        if (extractedCopeEdges.ContainsKey(FaceType.TopFlange))
                        {
                            List<Edge2D> edges = extractedCopeEdges[FaceType.TopFlange];
                            matchResult_IsAtEndOfPiece |= PosWithinEndOfPieceTolerence(edges[0].StartVertex.Position.X, valueEnd);
                            matchResult_IsAtEndOfPiece |= PosWithinEndOfPieceTolerence(edges[0].EndVertex.Position.X, valueEnd);
                        }
                        if (extractedCopeEdges.ContainsKey(FaceType.BotFlange))
                        {
                            List<Edge2D> edges = extractedCopeEdges[FaceType.BotFlange];
                            matchResult_IsAtEndOfPiece |= PosWithinEndOfPieceTolerence(edges[0].StartVertex.Position.X, valueEnd);
                            matchResult_IsAtEndOfPiece |= PosWithinEndOfPieceTolerence(edges[0].EndVertex.Position.X, valueEnd);
                        }
                    }
                    // WebFront is checked on every piece; WebRear plays no part in the
                    // end-of-piece test.
                    if (extractedCopeEdges.ContainsKey(FaceType.WebFront))
                    {
                        List<Edge2D> edges = extractedCopeEdges[FaceType.WebFront];
                        matchResult_IsAtEndOfPiece |= PosWithinEndOfPieceTolerence(edges[0].StartVertex.Position.X, valueEnd);
                        matchResult_IsAtEndOfPiece |= PosWithinEndOfPieceTolerence(edges[0].EndVertex.Position.X, valueEnd);
                    }

                    // A piece whose original piece is a tee counts as at its end whatever the
                    // edges say.
                    if (pieceViewC.OriginalPiece.IsATee())
                        matchResult_IsAtEndOfPiece = true;


                    // Mitre or Straight
                    bool isMitre = false;
                    // A first edge whose start and end X differ counts as a mitre. The comparison
                    // is exact, so a WebFront edge from X 0 to X 25 marks a mitre, while 0 to 0
                    // does not.
                    if (extractedCopeEdges.ContainsKey(FaceType.WebFront))
                    {
                        List<Edge2D> edges = extractedCopeEdges[FaceType.WebFront];
                        isMitre |= (edges[0].StartVertex.Position.X != edges[0].EndVertex.Position.X);
                    }
                    if (extractedCopeEdges.ContainsKey(FaceType.WebRear))
                    {
                        List<Edge2D> edges = extractedCopeEdges[FaceType.WebRear];
                        isMitre |= (edges[0].StartVertex.Position.X != edges[0].EndVertex.Position.X);
                    }
                    if (pieceViewC.HasFlanges())
                    {
                        if (extractedCopeEdges.ContainsKey(FaceType.TopFlange))
                        {
                            List<Edge2D> edges = extractedCopeEdges[FaceType.TopFlange];
                            isMitre |= (edges[0].StartVertex.Position.X != edges[0].EndVertex.Position.X);
                        }
                        if (extractedCopeEdges.ContainsKey(FaceType.BotFlange))
                        {
                            List<Edge2D> edges = extractedCopeEdges[FaceType.BotFlange];
                            isMitre |= (edges[0].StartVertex.Position.X != edges[0].EndVertex.Position.X);
                        }
                    }

                    // With mitreAtEnds false, straight and mitred ends both pass; with it true,
                    // only a mitred end passes.
                    matchResult_IsSimpleMitreEnd = (!mitreAtEnds || isMitre);
               

                    // Bevel
                    bool hasBevel = false;

                    // A bevel is found on either the near or the far side of the first edge of any
                    // web face, or of a flange face when the piece has flanges.
                    if (extractedCopeEdges.ContainsKey(FaceType.WebFront))
                    {
                        List<Edge2D> edges = extractedCopeEdges[FaceType.WebFront];
                        hasBevel |= (edges[0].HasNearsideBevel() || edges[0].HasFarsideBevel());
                    }
                    if (extractedCopeEdges.ContainsKey(FaceType.WebRear))
                    {
                        List<Edge2D> edges = extractedCopeEdges[FaceType.WebRear];
                        hasBevel |= (edges[0].HasNearsideBevel() || edges[0].HasFarsideBevel());
                    }
                    if (pieceViewC.HasFlanges())
                    {
                        if (extractedCopeEdges.ContainsKey(FaceType.TopFlange))
                        {
                            List<Edge2D> edges = extractedCopeEdges[FaceType.TopFlange];
                            hasBevel |= (edges[0].HasNearsideBevel() || edges[0].HasFarsideBevel());
                        }
                        if (extractedCopeEdges.ContainsKey(FaceType.BotFlange))
                        {
                            List<Edge2D> edges = extractedCopeEdges[FaceType.BotFlange];
                            hasBevel |= (edges[0].HasNearsideBevel() || edges[0].HasFarsideBevel());
                        }
                    }
                    
                    // Bevel options for match
                    // Note that just because the extracted cope has a bevel, IT Does NOT mean that the cope pattern supports a bevel on this cope side

                    matchResult_NotBeveled = true;
                    // The two flags act on their own terms: inhibit rejects a bevelled cope and
                    // require rejects an unbevelled one. With neither set the bevel has no effect;
                    // with both set no cope passes.
                    if (bevelInhibitsrMatch && hasBevel)
                        matchResult_NotBeveled = false;
                    if (bevelRequiresMatch && !hasBevel)
                        matchResult_NotBeveled = false;

                }


                // Final Match
                return matchResult_IsAtEndOfPiece && matchResult_IsSimpleMitreEnd && matchResult_NotBeveled;
            }


        #endregion
        #region NONE Library

        /// <summary>
        /// Prefix for every None pattern ID; BuildNoneLibrary appends the face and span enum names
        /// to it.
        /// </summary>
        public static string IDNone { get { return "None"; } }

            /// <summary>
            /// Registers one None pattern for each face and span. Top and Bot spans serve the
            /// left/right cope sides with a vertical downward edge; the Mid span serves the
            /// top/bottom sides with a horizontal rightward edge. Each pattern has a single edge
            /// component a0 driven by the first span variable. It is matched by
            /// DelegateMatch_NoneCope and written by DelegateSet_None.
            /// </summary>
            void BuildNoneLibrary()
            {
                // Main-axis spans: Top and Bot, each paired with every face in Cope.AllFaces.
                CopeSpan[] spansMain = new CopeSpan[] { CopeSpan.Top, CopeSpan.Bot };
                foreach (FaceType face in Cope.AllFaces)
                {
                    foreach (CopeSpan span in spansMain)
                    {
                        // The ID joins the enum names, so IDNone with WebFront and Top gives
                        // NoneWebFrontTop. Each face and span pair therefore gets its own ID.
                        mBuildCopePattern = new CopePattern(IDNone + face + span, CutTypeFlags.None, mProfilesAll, mSidesLeftRight, face, CopePattern.Flags.None);
                        mBuildCopePattern.AddProfilePattern(new ProfilePattern(face, span, false, mEdgeLineVerticalDown));

                        // The face code comes from FaceTypeToFaceCode, so every face in
                        // Cope.AllFaces needs an entry there. For these spans, a0 binds to the y
                        // part of the expression.
                        string edgeCodeString = FaceTypeToFaceCode[face] + "0.y";  // none 0 / left. Matches start of component

                        mBuildCopePattern.AddEdgeComponents(new string[] { "a0=" + edgeCodeString });

                        // Add Span Mappers
                        mBuildCopePattern.MapVariable(SpanVariableNames[0], 1.0, "a0", 0, true);

                        // Add Delegates
                        mBuildCopePattern.AddDelegateMatch(DelegateMatch_NoneCope, null);
                        // The get slot is null, so the variable is pushed into a0 but never read
                        // back from it.
                        mBuildCopePattern.AddDelegateGetAndSet(null, DelegateSet_None);


                        AddPattern(mBuildCopePattern);
                    }
                }

                // Mid-span patterns follow the same scheme for the top/bottom cope sides, with a
                // horizontal edge and a0 bound to the x part instead of y.
                CopeSpan[] spanAll = new CopeSpan[] { CopeSpan.Mid };
                foreach (FaceType face in Cope.AllFaces)
                {
                    foreach (CopeSpan span in spanAll)
                    {
                        // The ID again joins IDNone, face and span, so Mid IDs cannot collide with
                        // the Top and Bot ones built above.
                        mBuildCopePattern = new CopePattern(IDNone + face + span, CutTypeFlags.None, mProfilesAll, mSidesTopBot, face, CopePattern.Flags.None);
                        mBuildCopePattern.AddProfilePattern(new ProfilePattern(face, span, false, mEdgeLineHorizRight));

                        string edgeCodeString = FaceTypeToFaceCode[face] + "0.x";  // none 0

                        mBuildCopePattern.AddEdgeComponents(new string[] { "a0=" + edgeCodeString });

                        // Add Span Mappers
                        mBuildCopePattern.MapVariable(SpanVariableNames[0], 1.0, "a0", 0, true);

                        // Add Delegates
                        mBuildCopePattern.AddDelegateMatch(DelegateMatch_NoneCope, null);
                        mBuildCopePattern.AddDelegateGetAndSet(null, DelegateSet_None);

                        AddPattern(mBuildCopePattern);
                    }
                }

            }

            #region Variable Delegates

            /// <summary>
            /// Writes the variable's value directly into component a0, which BuildNoneLibrary
            /// declares on every None pattern; a pattern without an a0 component cannot use this
            /// setter.
            /// </summary>
            public void DelegateSet_None(CopeVariable var)
            {
                var.EdgeComponents["a0"].SetComponentValue(var.Value);
            }

            #endregion

            #region Match Delegates

            /// <summary>
            /// Match test for None patterns: the cope must lie on the piece boundary for every face
            /// that the pattern profiles and the extraction supplies. A null PieceView returns
            /// false. A cope with no qualifying faces matches, because the result starts true and
            /// is only ANDed down. Each check uses the first edge of a face list, and the
            /// bottom-span check also uses the last edge, so any list present must not be empty.
            /// </summary>
            public bool DelegateMatch_NoneCope(   Dictionary<FaceType, List<Edge2D>> extractedCopeEdges, CopePattern copePattern,
                                                    Cope cope, CopeSide copeSide, List<System.ValueType> delegateParams)
            {
                // Span types
                bool spanIsMainAxisCoping = copePattern.SupportsCopeSide(CopeSide.Top) || copePattern.SupportsCopeSide(CopeSide.Bot);

                bool matchResult_IsAtEndOfPiece = false;


                // End Location
                PieceView pieceViewC = cope.PieceView;
                if (pieceViewC != null)
                {
                    matchResult_IsAtEndOfPiece = true;  // Start true because need to set flasg to avaid false

                   
                    foreach (FaceType face in Cope.AllFaces)
                    {
                        // Flange faces are skipped on a flangeless piece even when the pattern
                        // profiles them.
                        if ((face==FaceType.TopFlange || face==FaceType.BotFlange) && !pieceViewC.HasFlanges())
                            continue;

                        // A face the pattern profiles but the extraction lacks is skipped rather
                        // than failing the match.
                        if (copePattern.ProfilePatterns.ContainsKey(face))
                        {
                            // The cope side is converted to this face's own profile side, which
                            // picks the reference value in both branches below.
                            ProfileSide profileSide = Cope.CopeSideToProfileSide(face, copeSide);

                            // Match Match if is at end-of-piece
                            if (extractedCopeEdges.ContainsKey(face))
                            {
                                List<Edge2D> edges = extractedCopeEdges[face];

                                // Patterns that support the Top or Bot cope side need the first
                                // edge to lie on the profile's top line (Y = 0) or bottom line (Y
                                // = the profile height). For example, with a profile 300 high on
                                // the bottom side, both endpoint Y values must be within tolerance
                                // of 300.
                                if (spanIsMainAxisCoping)
                                {
                                    double valueChang = profileSide == ProfileSide.Top ? 0.0 : pieceViewC.GetProfileView(face).ProfileSize.Y;
                                    matchResult_IsAtEndOfPiece &= PosWithinEndOfPieceTolerence(edges.First().StartVertex.Position.Y, valueChang);
                                    matchResult_IsAtEndOfPiece &= PosWithinEndOfPieceTolerence(edges.First().EndVertex.Position.Y, valueChang);
                                }
                                else
                                {
                                    // Otherwise the edges must sit at the piece end in X: 0 for
                                    // the left profile side, PieceLength for any other.
                                    double valueEnd = profileSide == ProfileSide.Left ? 0.0 : pieceViewC.PieceLength;

                                    // The first edge is checked when the pattern implements this
                                    // face's Top span, and the last edge when it implements Bot.
                                    // Both checks can apply, and with a one-edge list they test
                                    // the same edge. The third argument differs between the two
                                    // calls.
                                    bool checkTop = copePattern.ImplementsFaceAndSpan(face, CopeSpan.Top, false);
                                    bool checkBot = copePattern.ImplementsFaceAndSpan(face, CopeSpan.Bot, true);

                                    if (checkTop)
                                    {
                                        matchResult_IsAtEndOfPiece &= PosWithinEndOfPieceTolerence(edges.First().StartVertex.Position.X, valueEnd);
                                        matchResult_IsAtEndOfPiece &= PosWithinEndOfPieceTolerence(edges.First().EndVertex.Position.X, valueEnd);
                                    }
                                     if (checkBot)
                                     {
                                         matchResult_IsAtEndOfPiece &= PosWithinEndOfPieceTolerence(edges.Last().StartVertex.Position.X,  valueEnd);
                                         matchResult_IsAtEndOfPiece &= PosWithinEndOfPieceTolerence(edges.Last().EndVertex.Position.X,    valueEnd);
                                     }
                                }
                            }
                        }
                    }
                }
                
                

                // True only if every applied endpoint check passed, or if none applied.
                return matchResult_IsAtEndOfPiece;
            }



            #endregion


        #endregion
        #region NOTCH_SQUARE_RATHOLE Library

            /// <summary>
            /// Each ID property returns a fixed string equal to its name without the ID prefix; the
            /// square-notch rathole builders pass them as pattern IDs.
            /// </summary>
            public static string IDNotchSquareRatholeWebFrontTop_B { get { return "NotchSquareRatholeWebFrontTop_B"; } }
            public static string IDNotchSquareRatholeWebFrontBot_B { get { return "NotchSquareRatholeWebFrontBot_B"; } }

            public static string IDNotchSquareRatholeWebFrontTop_I { get { return "NotchSquareRatholeWebFrontTop_I"; } }
            public static string IDNotchSquareRatholeWebFrontBot_I { get { return "NotchSquareRatholeWebFrontBot_I"; } }

            public static string IDNotchSquareRatholeBotFlangeTop_Full_I  { get { return "NotchSquareRatholeBotFlangeTop_Full_I"; } }
            public static string IDNotchSquareRatholeBotFlangeBot_Full_I  { get { return "NotchSquareRatholeBotFlangeBot_Full_I"; } }

            public static string IDNotchSquareRatholeBotFlangeTop_Partial_I { get { return "NotchSquareRatholeBotFlangeTop_Partial_I"; } }
            public static string IDNotchSquareRatholeBotFlangeBot_Partial_I { get { return "NotchSquareRatholeBotFlangeBot_Partial_I"; } }

            public static string IDNotchSquareRatholeTopFlangeTop_Partial_I { get { return "NotchSquareRatholeTopFlangeTop_Partial_I"; } }
            public static string IDNotchSquareRatholeTopFlangeBot_Partial_I { get { return "NotchSquareRatholeTopFlangeBot_Partial_I"; } }


            public static string IDNotchSquareRatholeBotFlangeOnlyTop_I { get { return "NotchSquareRatholeBotFlangeOnlyTop_I"; } }
            public static string IDNotchSquareRatholeBotFlangeOnlyBot_I { get { return "NotchSquareRatholeBotFlangeOnlyBot_I"; } }

            public static string IDNotchSquareRatholeTopFlangeOnlyTop_I { get { return "NotchSquareRatholeTopFlangeOnlyTop_I"; } }
            public static string IDNotchSquareRatholeTopFlangeOnlyBot_I { get { return "NotchSquareRatholeTopFlangeOnlyBot_I"; } }

            public static string IDNotchSquareRatholeWebFrontTop_U { get { return "NotchSquareRatholeWebFrontTop_U"; } }
            public static string IDNotchSquareRatholeWebFrontBot_U { get { return "NotchSquareRatholeWebFrontBot_U"; } }

            public static string IDNotchSquareRatholeBotFlangeOnlyBot_U { get { return "NotchSquareRatholeBotFlangeOnlyBot_U"; } }

            public static string IDNotchSquareRatholeTopFlangeOnlyTop_U { get { return "NotchSquareRatholeTopFlangeOnlyTop_U"; } }

            public static string IDNotchSquareRatholeBotFlangeTop_Partial_U { get { return "NotchSquareRatholeBotFlangeTop_Partial_U"; } }

            public static string IDNotchSquareRatholeTopFlangeBot_Partial_U { get { return "NotchSquareRatholeTopFlangeBot_Partial_U"; } }

            public static string IDNotchSquareRatholeWebFrontBot_L { get { return "NotchSquareRatholeWebFrontBot_L"; } }

            public static string IDNotchSquareRatholeWebFrontOnlyTop_L { get { return "NotchSquareRatholeWebFrontOnlyTop_L"; } }

            public static string IDNotchSquareRatholeBotFlangeTop_Partial_L { get { return "NotchSquareRatholeBotFlangeTop_Partial_L"; } }

            public static string IDNotchSquareRatholeTopFlangeOnlyTop_L { get { return "NotchSquareRatholeTopFlangeOnlyTop_L"; } }

            public static string IDNotchSquareRatholeBotFlangeTop_Full_UL { get { return "NotchSquareRatholeBotFlangeTop_Full_UL"; } }


            public static string IDNotchSquareRatholeWebFrontTop_T { get { return "NotchSquareRatholeWebFrontTop_T"; } }
            public static string IDNotchSquareRatholeWebFrontBot_T { get { return "NotchSquareRatholeWebFrontBot_T"; } }

            public static string IDNotchSquareRatholeBotFlangeTop_Full_T { get { return "NotchSquareRatholeBotFlangeTop_Full_T"; } }
            public static string IDNotchSquareRatholeBotFlangeBot_Full_T { get { return "NotchSquareRatholeBotFlangeBot_Full_T"; } }

            public static string IDNotchSquareRatholeBotFlangeTop_Partial_T { get { return "NotchSquareRatholeBotFlangeTop_Partial_T"; } }
            public static string IDNotchSquareRatholeBotFlangeBot_Partial_T { get { return "NotchSquareRatholeBotFlangeBot_Partial_T"; } }

            public static string IDNotchSquareRatholeBotFlangeOnlyTop_T { get { return "NotchSquareRatholeBotFlangeOnlyTop_T"; } }
            public static string IDNotchSquareRatholeBotFlangeOnlyBot_T { get { return "NotchSquareRatholeBotFlangeOnlyBot_T"; } }


            public static string IDNotchSquareRatholeBotFlangeTop_Full_M { get { return "NotchSquareRatholeBotFlangeTop_Full_M"; } }
            public static string IDNotchSquareRatholeBotFlangeBot_Full_M { get { return "NotchSquareRatholeBotFlangeBot_Full_M"; } }

            public static string IDNotchSquareRatholeWebFrontTop_Full_M { get { return "NotchSquareRatholeWebFrontTop_Full_M"; } }
            public static string IDNotchSquareRatholeWebFrontBot_Full_M { get { return "NotchSquareRatholeWebFrontBot_Full_M"; } }

            public static string IDNotchSquareRatholeBotFlangeTop_Partial_M { get { return "NotchSquareRatholeBotFlangeTop_Partial_M"; } }
            public static string IDNotchSquareRatholeBotFlangeBot_Partial_M { get { return "NotchSquareRatholeBotFlangeBot_Partial_M"; } }

            public static string IDNotchSquareRatholeTopFlangeTop_Partial_M { get { return "NotchSquareRatholeTopFlangeTop_Partial_M"; } }
            public static string IDNotchSquareRatholeTopFlangeBot_Partial_M { get { return "NotchSquareRatholeTopFlangeBot_Partial_M"; } }




            /// <summary>
            /// Builds the shared edge sequences and sixteen profile patterns used by the
            /// square-notch rathole builders. They cover every combination of BotFlange, TopFlange,
            /// WebFront and WebRear; Top or Bot span; and a plain or cut-through variant (third
            /// argument true). All Top-span profiles get one edge list and all Bot-span profiles
            /// get the other.
            /// </summary>
            void BuildNotchSquareCornerRatholeComponents()
            {
                // The Top-span sequence is a vertical down line, a clockwise arc, then a
                // horizontal left line. The Bot-span sequence is a horizontal right line, a
                // clockwise arc, then a vertical down line.
                mNotchSquareRatholeTopEdgePattern = new List<EdgePattern> { mEdgeLineVerticalDown, mArcEdgeBRQuadrantCWRathole, mEdgeLineHorizLeft };
                mNotchSquareRatholeBotEdgePattern = new List<EdgePattern> { mEdgeLineHorizRight, mArcEdgeTRQuadrantCWRathole, mEdgeLineVerticalDown };

                // The arc at index 1 of each list is replaced by the result of
                // CloneAndSetOptional. The mArcEdge arc fields themselves are not reassigned.
                mNotchSquareRatholeTopEdgePattern[1] = mNotchSquareRatholeTopEdgePattern[1].CloneAndSetOptional();
                mNotchSquareRatholeBotEdgePattern[1] = mNotchSquareRatholeBotEdgePattern[1].CloneAndSetOptional();

                mNotchSquareRatholeBFTopProfile = new ProfilePattern(FaceType.BotFlange, CopeSpan.Top, false, mNotchSquareRatholeTopEdgePattern);
                mNotchSquareRatholeBFBotProfile = new ProfilePattern(FaceType.BotFlange, CopeSpan.Bot, false, mNotchSquareRatholeBotEdgePattern);

                mNotchSquareRatholeTFTopProfile = new ProfilePattern(FaceType.TopFlange, CopeSpan.Top, false, mNotchSquareRatholeTopEdgePattern);
                mNotchSquareRatholeTFBotProfile = new ProfilePattern(FaceType.TopFlange, CopeSpan.Bot, false, mNotchSquareRatholeBotEdgePattern);

                // The CutThrough fields differ from the plain ones above only in the third
                // argument being true.
                mNotchSquareRatholeBFTopProfileCutThrough = new ProfilePattern(FaceType.BotFlange, CopeSpan.Top, true, mNotchSquareRatholeTopEdgePattern);
                mNotchSquareRatholeBFBotProfileCutThrough = new ProfilePattern(FaceType.BotFlange, CopeSpan.Bot, true, mNotchSquareRatholeBotEdgePattern);

                mNotchSquareRatholeTFTopProfileCutThrough = new ProfilePattern(FaceType.TopFlange, CopeSpan.Top, true, mNotchSquareRatholeTopEdgePattern);
                mNotchSquareRatholeTFBotProfileCutThrough = new ProfilePattern(FaceType.TopFlange, CopeSpan.Bot, true, mNotchSquareRatholeBotEdgePattern);

                mNotchSquareRatholeWFTopProfile = new ProfilePattern(FaceType.WebFront, CopeSpan.Top, false, mNotchSquareRatholeTopEdgePattern);
                mNotchSquareRatholeWFBotProfile = new ProfilePattern(FaceType.WebFront, CopeSpan.Bot, false, mNotchSquareRatholeBotEdgePattern);

                mNotchSquareRatholeWRTopProfile = new ProfilePattern(FaceType.WebRear, CopeSpan.Top, false, mNotchSquareRatholeTopEdgePattern);
                mNotchSquareRatholeWRBotProfile = new ProfilePattern(FaceType.WebRear, CopeSpan.Bot, false, mNotchSquareRatholeBotEdgePattern);

                mNotchSquareRatholeWFTopProfileCutThrough = new ProfilePattern(FaceType.WebFront, CopeSpan.Top, true, mNotchSquareRatholeTopEdgePattern);
                mNotchSquareRatholeWFBotProfileCutThrough = new ProfilePattern(FaceType.WebFront, CopeSpan.Bot, true, mNotchSquareRatholeBotEdgePattern);

                mNotchSquareRatholeWRTopProfileCutThrough = new ProfilePattern(FaceType.WebRear, CopeSpan.Top, true, mNotchSquareRatholeTopEdgePattern);
                mNotchSquareRatholeWRBotProfileCutThrough = new ProfilePattern(FaceType.WebRear, CopeSpan.Bot, true, mNotchSquareRatholeBotEdgePattern);
            }

            /// <summary>
            /// Builds the square-notch rathole families in a fixed order: Shared, then B, I, U, L,
            /// T and M. Shared and B read the profile fields set by
            /// BuildNotchSquareCornerRatholeComponents, so that method must run first.
            /// </summary>
            void BuildNotchSquareCornerRatholeLibrary()
            {
                Build_SquareNotchRathole_Shared();

                Build_SquareNotchRathole_B();

                Build_SquareNotchRathole_I();

                Build_SquareNotchRathole_U();

                Build_SquareNotchRathole_L();

                Build_SquareNotchRathole_T();

                Build_SquareNotchRathole_M();
            }


             /// <summary>
             /// Bounds delegate for square-notch rathole variables. It first resets min and max to
             /// 0, discarding the incoming values. It then sets bounds for the first span, the
             /// first radius or the second span. Finally it passes min and max by ref to
             /// DelegateBounds_SquareDepthNotch. It returns true if either part set bounds.
             /// </summary>
             bool DelegateBounds_SquareNotchRathole(CopeVariable var, ref double min, ref double max)
             {
                 bool setBounds = false;

                 CopeVariable variableSpan1;
                 CopeVariable variableSpan2;
                 CopeVariable variableDepth;
                 CopeVariable variableRad1;
                 CopeVariable variableRad2;
                 // Both span co-variables are used below without a null check, and the first
                 // radius is used in the first- and second-span branches. The second radius may be
                 // absent; it is then null and is handled at the first-span bound.
                 var.GetCoVariable(SpanVariableNames[0], out variableSpan1);
                 var.GetCoVariable(SpanVariableNames[1], out variableSpan2);
                 var.GetCoVariable(SpanVariableNames[2], out variableDepth);
                 var.GetCoVariable(RadiusVariableNames[0], out variableRad1);
                 var.GetCoVariable(RadiusVariableNames[1], out variableRad2);

                PieceView  pieceViewC = var.Cope.PieceView;
                


                 // With pieceDepth at 1.0, v_span1 and v_span2 equal the stored span values.
                 double pieceDepth = 1.0;
                 double v_span1 = variableSpan1.Value * pieceDepth;
                 double v_span2 = variableSpan2.Value * pieceDepth;
                
                 // Get extra limits imposed by other cope sides. When they are defined by co-variables, these details are needed elsewhere
                 Vector2 maxLimitsPlate = GetLimitsDefinedByOtherCopeSidesForVariableBounds(var, false);    // map values to global

                // Set Min/Max Bounds Values
                 min = max = 0.0;
                 // First span: the minimum is the first radius, or the larger of the two radii
                 // when a second exists. The maximum is the smaller of the piece length and the X
                 // limit from other cope sides. Example: radii 15 and 20, piece 6000 and X limit
                 // 300 give a range of 20 to 300.
                 if (var.NameIs(SpanVariableNames[0]))
                 {
                     min = variableRad2 == null ? variableRad1.Value : Math.Max(variableRad1.Value, variableRad2.Value);
                     max = Math.Min(pieceViewC.PieceLength, maxLimitsPlate.X);
                     setBounds = true;
                 }
                 else
                 {
                     double spaceToInternalPlateLimit, maxLimitIPlate;
                     // The internal plate limits are looked up only for variables other than the
                     // first span.
                     GetInternalPlateLimitsForVariableBounds(var, out spaceToInternalPlateLimit, out maxLimitIPlate);


                     if (var.NameIs(RadiusVariableNames[0]))
                     {
                         // First radius: min stays 0. Max is the smaller of the first span and the
                         // second span minus the space to the internal plate limit. Example: spans
                         // 50 and 80 with a space of 10 give a max of 50.
                         max = Math.Min(v_span1, v_span2 - spaceToInternalPlateLimit);
                         setBounds = true;
                     }
                     else if (var.NameIs(SpanVariableNames[1]))
                     {
                         // Second span: min is the plate spacing plus the first radius, so a space
                         // of 10 and a radius of 15 give 25. Max is the smaller of the internal
                         // plate limit and the Y limit from other cope sides.
                         min = spaceToInternalPlateLimit + variableRad1.Value;

                         max = Math.Min(maxLimitIPlate, maxLimitsPlate.Y);
                         setBounds = true;
                     }
                     
                 }

                // The depth helper gets the first and third span names and the second radius name,
                // and sees the bounds as set above; its result is ORed into the return value.
                setBounds |= DelegateBounds_SquareDepthNotch(var, SpanVariableNames[0], SpanVariableNames[2], RadiusVariableNames[1], ref min, ref max);
               

                 return setBounds;
             }

             /// <summary>
             /// Set delegate. Whichever variable changed, it rebuilds all three notch components
             /// from the current co-variable values. The radius is subtracted from both straight
             /// lengths: spans 100 and 60 with radius 15 give width 85, height 45 and radius 15.
             /// The depth part is then passed to DelegateSet_SquareDepthNotch.
             /// </summary>
             public void DelegateSet_SquareNotchRathole(CopeVariable var)
             {
                 CopeVariable variableSpan1;
                 CopeVariable variableSpan2;
                 var.GetCoVariable(SpanVariableNames[0], out variableSpan1);
                 var.GetCoVariable(SpanVariableNames[1], out variableSpan2);
                 CopeVariable variableRad1;
                 var.GetCoVariable(RadiusVariableNames[0], out variableRad1);

                var.EdgeComponents[NotchComponentRadius].SetComponentValue(variableRad1.Value);
                var.EdgeComponents[NotchComponentWidth].SetComponentValue(variableSpan1.Value - variableRad1.Value);
                var.EdgeComponents[NotchComponentHeight].SetComponentValue(variableSpan2.Value - variableRad1.Value);

                 // Uses the same name arguments as the bounds and get delegates, so the three stay
                 // in step for the depth part.
                 DelegateSet_SquareDepthNotch(var, SpanVariableNames[0], SpanVariableNames[2], RadiusVariableNames[1]);

             }

             /// <summary>
             /// Get delegate, the inverse of DelegateSet_SquareNotchRathole. The first radius reads
             /// the radius component, and each span adds the radius back to its straight length, so
             /// width 85 with radius 15 reads as 100. Other names are not set in this part, and
             /// DelegateGet_SquareDepthNotch is then called for every variable.
             /// </summary>
             public void DelegateGet_SquareNotchRathole(CopeVariable var)
             {
                 double radiusV;
                 // The radius is read first because both span branches add it.
                 var.EdgeComponents[NotchComponentRadius].GetComponentValue(out radiusV);

                 if (var.NameIs(RadiusVariableNames[0]))
                     var.SetValue(radiusV);
                 else if (var.NameIs(SpanVariableNames[0]))
                 {
                     double valueV;
                     var.EdgeComponents[NotchComponentWidth].GetComponentValue(out valueV);
                     var.SetValue(valueV + radiusV);
                 }
                 else if (var.NameIs(SpanVariableNames[1]))
                 {
                     double valueV;
                     var.EdgeComponents[NotchComponentHeight].GetComponentValue(out valueV);
                     var.SetValue(valueV + radiusV);
                 }
                

                 DelegateGet_SquareDepthNotch(var, SpanVariableNames[0], SpanVariableNames[2], RadiusVariableNames[1]);
             }





            /// <summary>
            /// Builds the UL full-depth pattern, which copes along the flange axis for left/right
            /// cope sides. Both web faces get a full-span vertical cut-through edge. The top
            /// flange's Bot-span and the bottom flange's Top-span rathole profiles are added in
            /// cut-through form. Its edge components come from mNotchSquareTFBotComponents, and the
            /// same component set is then passed to AddSquareNotch with a first argument of 0.0.
            /// </summary>
            void Build_SquareNotchRathole_Shared()
            {
                // BotFlange - UL- NotchSquareRatholeBotFlangeTop_Full_UL
                mBuildCopePattern = new CopePattern(IDNotchSquareRatholeBotFlangeTop_Full_UL, CutTypeFlags.CornerNotchSquareRatholeFullDepth, mProfilesUL, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
                mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront,   CopeSpan.Full, true, mEdgeLineVerticalDown));
                mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear,    CopeSpan.Full, true, mEdgeLineVerticalDown));
            
                mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFBotProfileCutThrough);
                mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFTopProfileCutThrough);

                // Components are added in width, height, radius order, and before AddSquareNotch,
                // so they are already on mBuildCopePattern when that call runs.
                mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareTFBotComponents.Width, mNotchSquareTFBotComponents.Height, mNotchSquareTFBotComponents.Radius});

                AddSquareNotch(0.0, mNotchSquareTFBotComponents);
            }

            /// <summary>
            /// Builds the two B-profile patterns that cope along the web axis. Each pairs a
            /// web-front rathole profile with the web-rear profile of the opposite span (front Top
            /// with rear Bot, front Bot with rear Top), all in cut-through form. Each uses the
            /// matching web-front component set.
            /// </summary>
            void Build_SquareNotchRathole_B()
            {
                 
                // WebFront - B - NotchSquareRatholeWebFrontTop_B
                mBuildCopePattern = new CopePattern(IDNotchSquareRatholeWebFrontTop_B, CutTypeFlags.CornerNotchSquareRathole, mProfilesB, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
               
                // Front top span paired with rear bottom span.
                mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFTopProfileCutThrough);
                mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRBotProfileCutThrough);

                mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareWFTopComponents.Width, mNotchSquareWFTopComponents.Height, mNotchSquareWFTopComponents.Radius });

                AddSquareNotch(0.0, mNotchSquareWFTopComponents);

                // WebFront - B - NotchSquareRatholeWebFrontBot_B
                mBuildCopePattern = new CopePattern(IDNotchSquareRatholeWebFrontBot_B, CutTypeFlags.CornerNotchSquareRathole, mProfilesB, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
                
                // Mirror of the top pattern: front bottom span with rear top span, using the
                // web-front bottom components.
                mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFBotProfileCutThrough);
                mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRTopProfileCutThrough);

                mBuildCopePattern.AddEdgeComponents(new string[] { mNotchSquareWFBotComponents.Width, mNotchSquareWFBotComponents.Height, mNotchSquareWFBotComponents.Radius});

                // Same closing call as the top pattern, but with the bottom component set.
                AddSquareNotch(0.0, mNotchSquareWFBotComponents);

            }

        #endregion
    }
}
