/*
 * Holds the cope work for one side of a cope. It keeps an origin per face, the list of
 * CopeParameters placed on that side, and generated stitched edges per face.
 * GetOrderedParametersForFace turns the CopeParameters into an ordered list of one face's profile
 * parameters under span rules. ReInsertNonePatternsBetweenMidCopes uses that order on top and
 * bottom sides to rebuild None cut placeholders in the gaps between copes. GetBounds measures the
 * generated part edges for a face, and Clone copies the side for another parent cope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.Shared.Geometry; 

namespace TALLENEX.Applications.Cam
{
    internal class SideParameters
    {
        #region Fields

        /// <summary>
        /// Starts with an origin of 0 for each of the four faces. Clone copies these values by face
        /// key.
        /// </summary>
        internal Dictionary<FaceType, double> mFaceOrigins = new Dictionary<FaceType, double>();
        private Cope mParentCope;
        private CopeSide mCopeSide;
        private List<CopeParameters> mCopeParameters = new List<CopeParameters>();
        /// <summary>
        /// Filled through SetGeneratedStitchedEdges. GetBounds returns false for every face until
        /// at least one face has an entry here.
        /// </summary>
        private Dictionary<FaceType, List<Edge2D>> mGeneratedStitchedEdges = new Dictionary<FaceType, List<Edge2D>>();

        #endregion Fields

        #region Constructors

        private SideParameters()
        {
        }

        public SideParameters(Cope parentCope, CopeSide copeSide)
        {
            mParentCope = parentCope;
            mCopeSide = copeSide;
            FaceType[] faces = new FaceType[]{FaceType.TopFlange, FaceType.WebFront, FaceType.BotFlange, FaceType.WebRear};
            foreach(FaceType face in faces)
            {
                mFaceOrigins.Add(face, 0);
            }
        }

        #endregion Constructors

        internal int NumCopeParameters { get { return mCopeParameters.Count; } }

        internal List<CopeParameters> CopeParameters { get { return mCopeParameters; } }

        internal CopeSide CopeSide { get { return mCopeSide; } }

        internal Dictionary<FaceType, List<Edge2D>> GeneratedStitchedEdges { get { return mGeneratedStitchedEdges; } }

        #region Methods

        /// <summary>
        /// The face origins are copied, and each CopeParameters is cloned against the new parent.
        /// Stitched edges are read from the side parameters the current parent cope returns for
        /// copeSide, not from this instance's field, and each edge goes through Clone into a new
        /// list.
        /// </summary>
        public SideParameters Clone(Cope newParentCope, CopeSide copeSide)
        {
            FaceType[] faces = new FaceType[] { FaceType.TopFlange, FaceType.WebFront, FaceType.BotFlange, FaceType.WebRear};

            SideParameters cloned = new SideParameters(newParentCope, copeSide);

            foreach (FaceType face in faces)
                cloned.mFaceOrigins[face] = this.mFaceOrigins[face];

            foreach (var cp in this.mCopeParameters)
            {
                CopeParameters newScp = cp.Clone(newParentCope);
                cloned.mCopeParameters.Add(newScp);
            }

            foreach (FaceType face in faces)
            {
                if (mParentCope.GetSideParameters(copeSide).GeneratedStitchedEdges.ContainsKey(face))
                {
                    var generatedStitchedEdgess = mParentCope.GetSideParameters(copeSide).GeneratedStitchedEdges[face];
                    if (generatedStitchedEdgess != null)
                    {
                        List<Edge2D> generatedStitchedEdges = new List<Edge2D>();
                        foreach (var gse in generatedStitchedEdgess)
                            generatedStitchedEdges.Add(gse.Clone());

                        cloned.SetGeneratedStitchedEdges(face, generatedStitchedEdges);
                    }
                }
            }

            return cloned;
        }

        internal void SetGeneratedStitchedEdges(FaceType faceType, List<Edge2D> edges)
        {
            mGeneratedStitchedEdges[faceType] = edges;
        }

        /// <summary>
        /// Span rules: Full is accepted only as the first entry and throws otherwise. Top goes to
        /// the front and Bot to the end while fewer than two entries exist, and throw after that.
        /// Mid is appended without limit, and an Unknown span is skipped. CopeParameters without
        /// this face contribute nothing.
        /// </summary>
        internal List<ProfileParameters> GetOrderedParametersForFace(FaceType faceType)
        {
            List<ProfileParameters> parameters = new List<ProfileParameters>();

            foreach (var copeParams in mCopeParameters)
            {
                if (copeParams.ProfileParameters.ContainsKey(faceType))
                {
                    ProfileParameters pp = copeParams.ProfileParameters[faceType];
                    switch (pp.Pattern.Span)
                    {
                        case CopeSpan.Full:
                            if (parameters.Count == 0)
                            {
                                parameters.Add(pp);
                            }
                            else
                            {
                                throw new Exception(@"SideParameters - Adding full span when count > 0");
                            }
                            break;
                        case CopeSpan.Top:
                            if (parameters.Count < 2)
                            {
                                parameters.Insert(0, pp);
                            }
                            else
                            {
                                throw new Exception(@"SideParameters - Adding top span when count >= 2");
                            }
                            break;
                        case CopeSpan.Bot:
                            if (parameters.Count < 2)
                            {
                                parameters.Add(pp);
                            }
                            else
                            {
                                throw new Exception(@"SideParameters - Adding bot span when count >= 2");
                            }
                            break;
                        case CopeSpan.Mid:
                            parameters.Add(pp);
                            break;
                    }
                }
            }

            // Top and bottom sides are then re-sorted by mid origin X. At equal X, None cut
            // patterns come first because true sorts above false in a descending order, so the
            // span based insertion order only holds for other sides.
            if (parameters.Count > 0 && Cope.TopBotSides.Contains(parameters[0].CopeSide))
            {
                // Only top bot side requires sorted copes
                parameters = parameters.OrderBy(x => x.CopeParameters.MidOrigin.X).ThenByDescending(x => x.CopeParameters.Pattern.IsNoneCutPattern()).ToList();
            }

            return parameters;
        }

        internal void ReInsertNonePatternsBetweenMidCopes()
        {
            if (Cope.TopBotSides.Contains(mCopeSide))
            {
                // Remembered before removal so the selection can be restored if it was one of the
                // None patterns removed below.
                bool selectedExists = mCopeParameters.Contains(mParentCope.SelectedParameters);

                // Remove None patterns
                mCopeParameters.RemoveAll(x => x.Pattern.IsNoneCutPattern());

                bool selectedLost = (selectedExists && !mCopeParameters.Contains(mParentCope.SelectedParameters));
              
                // Get ordered sequences of profile parameters per face
                Dictionary<FaceType, List<ProfileParameters>> cypsPerFace = new Dictionary<FaceType, List<ProfileParameters>>();
                // Ordering is taken before any new None patterns are added, so the placeholders
                // below never influence each other's positions.
                foreach (FaceType face in Cope.AllFaces)
                    cypsPerFace[face] = GetOrderedParametersForFace(face);

                // Create new None patterns
                foreach (FaceType face in Cope.AllFaces)
                {
                    var cyps = cypsPerFace[face];
                    Vector2 currMidOrigin = new Vector2(0, 0);

                    var noneCope = CopeLibrary.Impl.GetNoneCutPatternFor(face, CopeSpan.Mid);

                    // A None cope goes before each real cope and one after the last, giving n + 1
                    // per face. Copes at X 10 with delta 5 and X 30 with delta 4 give None copes
                    // at X 0, 15 and 34. The Y of each None cope after the first comes from the
                    // previous cope's mid origin.
                    foreach (var cyp in cyps)
                    {
                        // Move Pos for next len
                        mCopeParameters.Add(new CopeParameters(mParentCope, noneCope, mCopeSide, currMidOrigin, null, -1));
                        currMidOrigin = cyp.CopeParameters.MidOrigin;
                        currMidOrigin.X += cyp.DeltaSumAllEdges.X;
                    }

                    mCopeParameters.Add(new CopeParameters(mParentCope, noneCope, mCopeSide, currMidOrigin, null, -1));
                }

                if (selectedLost)
                {
                    // Recover some previous related CopeParameters
                    mParentCope.SetSelection(mParentCope.SelectedSide, mParentCope.SelectedFace, mParentCope.SelectedSpan, mCopeParameters.First().UID);
                }
            }
        }

        /// <summary>
        /// Returns true and the min and max corners over all generated part edges of the face.
        /// Passing false for ignoreNonePatternCopes includes None cut copes too.
        /// </summary>
        internal bool GetBounds(FaceType face, out Vector2[] bounds, bool ignoreNonePatternCopes = true)
        {
            bool anyValue = false;
            // Placeholder corners, returned unchanged when the result is false.
            bounds = new Vector2[2] { new Vector2(double.MaxValue, double.MaxValue), new Vector2(double.MinValue, double.MinValue) };

            // Bounds come from the profile parameters, but are only gathered once some stitched
            // edges have been generated.
            if (mGeneratedStitchedEdges != null && mGeneratedStitchedEdges.Count > 0)
            {
                foreach (var cp in mCopeParameters)
                {
                    ProfileParameters pp = cp.ProfileParameters.ContainsKey(face) ? cp.ProfileParameters[face] : null;
                    if (pp != null)
                    {
                        if (pp.GeneratedPartEdges != null && (!ignoreNonePatternCopes || !cp.Pattern.IsNoneCutPattern()))
                        {
                            foreach (Edge2D edge in pp.GeneratedPartEdges)
                            {
                                var edgeBounds = edge.GetBounds();
                                if (!anyValue)
                                {
                                    // The first edge's bounds array becomes the result array.
                                    // Later edges widen it in place with the Min and Max updates
                                    // below.
                                    bounds = edgeBounds;
                                    anyValue = true;
                                }
                                else
                                {
                                    bounds[0].X = Math.Min(bounds[0].X, edgeBounds[0].X);
                                    bounds[0].Y = Math.Min(bounds[0].Y, edgeBounds[0].Y);

                                    bounds[1].X = Math.Max(bounds[1].X, edgeBounds[1].X);
                                    bounds[1].Y = Math.Max(bounds[1].Y, edgeBounds[1].Y);
                                }
                            }
                        }
                    }
                }
            }
            return anyValue;
        }

        
        #endregion Methods
    }
}
