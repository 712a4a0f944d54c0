/*
 * Decides whether a run of 2D profile edges fits a cope profile pattern. A pattern is a face type,
 * a span and an ordered list of edge patterns. Match walks the edges and the edge patterns side by
 * side. It goes forward for Full, Top and Mid spans and backward for Bot spans. Each matched edge
 * yields its edge parameters. An unmatched optional edge pattern gets default parameters and a
 * generated placeholder edge. The collected parameters are then packed into a ProfileParameters
 * for the face, or null is returned when a mandatory edge pattern cannot be satisfied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.Shared.Geometry;

namespace TALLENEX.Applications.Cam
{
    public class ProfilePattern
    {
        #region Fields
		
        /// <summary>
        /// Order matters: Match pairs these with edges position by position, from the first for
        /// forward spans or from the last for Bot.
        /// </summary>
        private List<EdgePattern> mEdgePatterns;
        private bool mCutsThroughToOtherSide;
        private FaceType mFaceType = FaceType.Unknown;
        private CopeSpan mSpan = CopeSpan.Unknown;

        #endregion Fields

        #region Constructors

        public ProfilePattern(FaceType faceType, CopeSpan span, bool cutsThroughToOtherSide, List<EdgePattern> edgePatterns)
        {
           mFaceType = faceType;
           mSpan = span;
           // The caller's list is stored by reference, so later changes to that list change this
           // pattern and what Match accepts.
           mEdgePatterns = edgePatterns;
           mCutsThroughToOtherSide = cutsThroughToOtherSide;
        }

        /// <summary>
        /// Single edge pattern form; the bool argument is stored as CutsThroughToOtherSide, the
        /// same as in the list constructor.
        /// </summary>
        public ProfilePattern(FaceType faceType, CopeSpan span, bool mirrorsOppositeFace, EdgePattern edgePattern)
        {
            mFaceType = faceType;
            mSpan = span;
            mEdgePatterns = new List<EdgePattern>();
            mEdgePatterns.Add(edgePattern);
            mCutsThroughToOtherSide = mirrorsOppositeFace;
        }

        #endregion Constructors

        #region Porperties

        public FaceType FaceType { get { return mFaceType; } }

        public CopeSpan Span { get { return mSpan; } }

        public List<EdgePattern> EdgePatterns { get { return mEdgePatterns; } }

        public bool CutsThroughToOtherSide { get { return mCutsThroughToOtherSide; } }

        #endregion Porperties

        #region Methods

        /// <summary>
        /// Returns null when edges is empty, the span is not one of the four handled ones, a
        /// mandatory edge pattern fails, or a Full span leaves edges unused. The two out values are
        /// always non-null, and are filled only as far as matching got. missingOptionalEdges maps
        /// an index in the combined sequence of real and placeholder edges to the placeholder
        /// generated for a skipped optional edge pattern.
        /// </summary>
        public ProfileParameters Match(ProfileSide profileSide, List<Edge2D> edges, CopeParameters buildCopeParams, out Dictionary<int, Edge2D> missingOptionalEdges, out List<Edge2D> matchedEdges)
        {
            ProfileParameters profileParams = null;

            missingOptionalEdges = new Dictionary<int, Edge2D>();
            matchedEdges = new List<Edge2D>();
            if (edges.Count > 0)
            {
                bool match = false;
                List<EdgeParameters> edgeParams = new List<EdgeParameters>();
                bool countMatch = false;
                // Optional edge patterns need no edge, so only mandatory ones set the minimum edge
                // count: 3 edge patterns with 1 optional accept 2 or more edges.
                int numMandatoryPatterns = mEdgePatterns.Count(d => !d.Optional);
                int edgesBegin = 0;
                int patternsBegin = 0;
                int patternsEnd = mEdgePatterns.Count;
                int direction = 1;
                // Any span other than these four leaves countMatch false, so match stays false and
                // the method returns null.
                if ((mSpan == CopeSpan.Full || mSpan == CopeSpan.Top) || mSpan == CopeSpan.Mid)
                {
                    countMatch = edges.Count >= numMandatoryPatterns;
                }
                else if (mSpan == CopeSpan.Bot)
                {
                    // Loop Backwards
                    countMatch = edges.Count >= numMandatoryPatterns;
                    edgesBegin = edges.Count - 1;
                    patternsBegin = mEdgePatterns.Count - 1;
                    direction = -1;
                    patternsEnd = -1;
                }
                Vector2 profileSize = buildCopeParams.PieceView.GetProfileView(mFaceType).ProfileSize;
                // Backwards matching starts from the last edge's EndVertex, so a default edge
                // generated before any match is anchored there.
                Vector2 previousPos = direction > 0 ? edges[0].StartVertex.Position : edges[edges.Count - 1].EndVertex.Position;
                int edgeIt = edgesBegin;
                int patternIt = patternsBegin;
                if (countMatch)
                {
                    match = true;
                    while (patternIt != patternsEnd)
                    {
                        Edge2D currentEdge = null;
                        EdgeParameters parameters = null;

                        EdgePattern currentPattern = mEdgePatterns[patternIt];
                        // Once the edges run out, the index leaves the range and parameters stays
                        // null. After that, remaining edge patterns can only succeed as optional
                        // defaults, and a mandatory one ends the match.
                        if (edgeIt < edges.Count && edgeIt > -1)
                        {
                            currentEdge = edges[edgeIt];
                            parameters = currentPattern.Match(profileSide, currentEdge);
                        }
                        if (parameters != null)
                        {
                            matchedEdges.Add(currentEdge);
                            edgeParams.Add(parameters);
                            if(currentEdge != null)
                                previousPos = direction > 0 ? currentEdge.EndVertex.Position : currentEdge.StartVertex.Position;
                        }
                        else if (currentPattern.Optional)
                        {
                            // Default parameters come from the edge pattern itself: an arc uses
                            // the direction and angles of its RangeStart limit, and a line uses a
                            // zero vector.
                            EdgeParameters rangeEdge = null;
                            // Create Default Parameters
                            if (currentPattern.EdgeType == typeof(ArcEdge2D))
                            {
                                ArcEdgeLimit limit = currentPattern.RangeStart as ArcEdgeLimit;
                                rangeEdge = new ArcEdgeParameters(currentPattern, limit.Direction, limit.StartAngle, limit.EndAngle, 0.0);
                            }
                            else
                                rangeEdge = new LineEdgeParameters(currentPattern, Vector2.Zero);
                            // Defaults are built for the left side, so a right side profile gets
                            // an X mirrored copy.
                            if (profileSide == ProfileSide.Right)
                                rangeEdge = rangeEdge.GenerateXFlippedCopy();
                            edgeParams.Add(rangeEdge);

                            // Create Default Edge
                            if (direction > 0)
                            {
                                // Append
                                var dummy = rangeEdge.GenerateEdge(previousPos, profileSize, true);
                                previousPos = dummy.EndVertex.Position;
                                // edgeIt indexes the original edges only, so earlier placeholders
                                // are added to it. With edges [e0,e1] and edge patterns [p0,
                                // optional p1, p2], p1 fails on e1 and is keyed 1 + 0 = 1, giving
                                // e0, placeholder, e1.
                                missingOptionalEdges.Add(edgeIt + missingOptionalEdges.Count, dummy);
                            }
                            else
                            {
                                // Prepend
                                Dictionary<int, Edge2D> newMissingOptionalEdges = new Dictionary<int, Edge2D>();
                                // Walking backward, each new placeholder lies before those already
                                // recorded, so their keys move up by one.
                                foreach (KeyValuePair<int, Edge2D> kv in missingOptionalEdges)
                                    newMissingOptionalEdges.Add(kv.Key + 1, kv.Value);
                                missingOptionalEdges = newMissingOptionalEdges;

                                var dummy = rangeEdge.GenerateEdge(previousPos, profileSize, true);
                                previousPos = dummy.EndVertex.Position;
                                // Traced for a Bot span with edges [e0,e1]: p2 takes e1, p1 fails
                                // on e0 and is keyed 0 + 1 = 1, and p0 takes e0, giving e0,
                                // placeholder, e1.
                                missingOptionalEdges.Add(edgeIt + 1, dummy);
                            }

                            // Undoes the step below so the same edge is offered to the next edge
                            // pattern.
                            edgeIt -= direction;
                        }
                        else
                        {
                            // No default edge and incomplete parameters -> No match
                            match = false;
                            break;
                        }
                        edgeIt += direction;
                        patternIt += direction;
                    }
                }

                // Other spans may leave trailing edges unused, or leading edges for Bot. A Full
                // span must account for every edge plus every placeholder.
                if (match && mSpan == CopeSpan.Full && edgeParams != null)
                {
                    // Full must always have the same count as edges
                    match = edgeParams.Count == edges.Count + missingOptionalEdges.Count;
                }
                if (match && edgeParams != null && edgeParams.Count > 0)
                {
                    // Correct order
                    if (direction == -1)
                        edgeParams.Reverse();

                    profileParams = new ProfileParameters(mFaceType, buildCopeParams);
                    foreach (EdgeParameters ep in edgeParams)
                        profileParams.AddEdgeParameter(ep);
                }
            }

            return profileParams;
        }

        #endregion Methods
    }
}
