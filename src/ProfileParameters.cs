using System;
using System.Collections.Generic;
using System.Linq;

using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Utility;

using TALLENEX.Applications.Cam.Geometry;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// The edge description of one cope on one face. Edge parameters and the face type persist. The
    /// cope link, pattern, default-edge flag and generated edges exist only in memory.
    /// </summary>
    public class ProfileParameters
    {
        private bool mBevelsInternalFaces;

        //Persisted:
        FaceType mFaceType = FaceType.Unknown;
        List<EdgeParameters> mEdgeParameters = new List<EdgeParameters>();

        //Not Persisted (part of in-memory state!)
        CopeParameters mCopeParameters = null;
        ProfilePattern mPattern = null;
        bool mDefaultEdgesApplied = false;

        List<Edge2D> mGeneratedPartEdges = new List<Edge2D>();

        #region Ctor/Init
        private ProfileParameters()
        {
        }

        public ProfileParameters(FaceType faceType, CopeParameters copeParameters)
        {
            mFaceType = faceType;
            mCopeParameters = copeParameters;
            mBevelsInternalFaces = true; //default

            // Throws when the cope's pattern has no profile for this face, so mPattern is never
            // null after construction.
            if (mCopeParameters.Pattern.ProfilePatterns.ContainsKey(faceType))
            {
                mPattern = mCopeParameters.Pattern.ProfilePatterns[faceType];
            }
            else
            {
                throw new Exception("ProfileParameters::Ctor - The pattern in the passed cope parameters does not include this face!");
            }
        }
        #endregion

        #region Public Properties
        public FaceType FaceType
        {
            get { return mFaceType; }
        }

        public ProfilePattern Pattern
        {
            get { return mPattern; }
        }

        /// <summary>
        /// Get the CopeSide from the underlying CopeParams
        /// </summary>
        public CopeSide CopeSide
        {
            get { return mCopeParameters.CopeSide; }
        }

        /// <summary>
        /// Get the Cope from the underlying CopeParams
        /// </summary>
        public Cope Cope
        {
            get { return mCopeParameters.Cope; }
        }

        /// <summary>
        /// Get the underlying CopeParams
        /// </summary>
        public CopeParameters CopeParameters
        {
            get { return mCopeParameters; }
        }

        public List<EdgeParameters> EdgeParameters
        {
            get { return mEdgeParameters; }
        }

        public bool DefaultEdgesApplied
        {
            get { return mDefaultEdgesApplied; }
            set { mDefaultEdgesApplied = value; }
        }

        /// <summary>
        /// The sum of all edge deltas is the net offset from the first edge's start to the last
        /// edge's end.
        /// </summary>
        public Vector2 DeltaSumAllEdges
        {
            get
            {
                Vector2 sum = Vector2.Zero;
                foreach (EdgeParameters eParam in mEdgeParameters)
                {
                    sum += eParam.GetStartToEndDelta();
                }

                return sum;
            }
        }

        /// <summary>
        /// Walks the edges end to end from a zero origin. Left copes track the lowest X reached and
        /// right copes the highest, and the result is negated. For example, a left cope reaching X
        /// -20 returns 20, and a right cope reaching 35 returns -35. Zero is the floor and ceiling.
        /// </summary>
        public double EdgesOriginOffsetX
        {
            get
            {
                double maxOrNegMinOffset = 0;

                Vector2 originCheckOffset = Vector2.Zero;
                foreach (EdgeParameters eParam in mEdgeParameters)
                {
                    Vector2[] bounds;
                    eParam.GetBounds(out bounds);

                    //eg. for face with +ve extent (i.e. right face) we need to know -ve of the minimum
                    //and vice-versa.
                    if (mCopeParameters.CopeSide == CopeSide.Left)
                    {
                        maxOrNegMinOffset = Math.Min(maxOrNegMinOffset, (originCheckOffset.X + bounds[0].X));
                    }
                    else
                    {
                        maxOrNegMinOffset = Math.Max(maxOrNegMinOffset, (originCheckOffset.X + bounds[1].X));
                    }

                    originCheckOffset += eParam.GetStartToEndDelta();
                }

                maxOrNegMinOffset = -maxOrNegMinOffset;

                return maxOrNegMinOffset;
            }
        }

        public bool BevelsInternalFaces
        {
            get { return mBevelsInternalFaces; }
            set { mBevelsInternalFaces = value; }
        }

        //Persistable..??
        internal List<Edge2D> GeneratedPartEdges
        {
            get { return mGeneratedPartEdges; }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Set The first edge (just one? define all?) of these profile parameters
        /// to include the default 'fall through' member as a scribe,
        /// i.e. horizontal for top/bot edges or vertical for side edges
        /// </summary>
        /// <remarks>
        /// IMPORTANT: This only affects the copeParameters for a single face. COPES work on the assumption that
        /// all edges are continuous. i.e. just because there are 4 edges available doesn't mean there is a
        /// hole in the piece! Therefore when operating 'default' mode we want to only translate the first edge
        /// (the one which defines the default starting point of the cope) and flag that in-memory stat (NOT Persisted!)
        /// then we can remove the default edges programmatically when required (later).
        /// </remarks>
        public void SetDefaultEdges(ProfileSide profileSide)
        {
            // Web faces span the section depth and flange faces the width. Top and bottom edges
            // span the piece length.
            double width = mCopeParameters.PieceView.OriginalPiece.Section.Width;
            double depth = mCopeParameters.PieceView.OriginalPiece.Section.Depth;
            double length = mCopeParameters.PieceView.PieceLength;

            //We only modifiy the first edge when going into default mode
            if (mEdgeParameters.Count > 0)
            {
                // Only the first edge is changed, and only if it is a straight line. The flag is
                // still set when there are no edges or the first is not a line.
                EdgeParameters edge = mEdgeParameters[0];
                LineEdgeParameters line = edge as LineEdgeParameters;
                if (line != null)
                {
                    if (profileSide == ProfileSide.Left || profileSide == ProfileSide.Right)
                    {
                        double y = (mFaceType == FaceType.WebFront || mFaceType == FaceType.WebRear) ? depth : width;
                        line.Vector = new Vector2(0, y);
                    }
                    else if (profileSide == ProfileSide.Top || profileSide == ProfileSide.Bot)
                    {
                        line.Vector = new Vector2(length, 0);
                    }
                }
            }

            mDefaultEdgesApplied = true;
        }

        public void ClearDefaultEdges()
        {
            // Undoes SetDefaultEdges by zeroing the first line's vector. It does nothing unless
            // defaults were applied.
            if (mDefaultEdgesApplied)
            {
                //We only modifiy the first edge to remove default edges
                if (mEdgeParameters.Count > 0)
                {
                    EdgeParameters edge = mEdgeParameters[0];
                    LineEdgeParameters line = edge as LineEdgeParameters;
                    if (line != null)
                    {
                        line.Vector = Vector2.Zero;
                    }
                }

                mDefaultEdgesApplied = false;
            }
        }

        /// <summary>
        /// The clone gets cloned edge parameters and cloned generated edges under the new cope.
        /// isCloning skips the edge-count check, so a clone can mirror an unmatched set.
        /// </summary>
        public ProfileParameters Clone(CopeParameters copeParameters)
        {
            ProfileParameters clone = new ProfileParameters(mFaceType, copeParameters);

            foreach (EdgeParameters eParam in this.EdgeParameters)
            {
                clone.AddEdgeParameter(eParam.Clone());
            }
            clone.DefaultEdgesApplied = mDefaultEdgesApplied;
            clone.BevelsInternalFaces = mBevelsInternalFaces;

            List<Edge2D> partEdges = null;
            if (mGeneratedPartEdges != null)
            {
                partEdges = new List<Edge2D>();
                foreach (Edge2D edge in mGeneratedPartEdges)
                {
                    partEdges.Add(edge.Clone());
                }
            }
            clone.SetGeneratedPartEdges(partEdges, isCloning: true);

            return clone;
        }

        /// <summary>
        /// Compare the edge parameters to those of another ProfileParameters
        /// </summary>
        internal bool AreEdgeParametersSame(ProfileParameters otherParams, bool checkEdgeVectors, bool checkBevels)
        {
            // The comparison is by position, so the same edges in a different order are reported
            // as different.
            bool parametersAreSame = (this.EdgeParameters.Count == otherParams.EdgeParameters.Count);
            if (parametersAreSame)
            {
                for (int i = 0; i < this.EdgeParameters.Count; i++)
                {
                    //If we are checking edge vectors, but they are different then quit..
                    if (checkEdgeVectors && !this.EdgeParameters[i].AreVectorsSame(otherParams.EdgeParameters[i]))
                    {
                        parametersAreSame = false;
                        break;
                    }
                    if (checkBevels && !this.EdgeParameters[i].AreBevelsSame(otherParams.EdgeParameters[i]))
                    {
                        parametersAreSame = false;
                        break;
                    }
                }
            }

            return parametersAreSame;
        }

        public void AddEdgeParameter(EdgeParameters param)
        {
            mEdgeParameters.Add(param);
        }

        public bool SetEdgeParameter(int index, EdgeParameters param)
        {
            bool didReplace = false;
            // An index at or past the end is refused with false. A negative index throws from the
            // List indexer.
            if (index < mEdgeParameters.Count)
            {
                mEdgeParameters[index] = param;
                didReplace = true;
            }

            return didReplace;
        }

        public bool GenerateEdges(Vector2 faceSize, Vector2 origin, bool disablePieceBoundsCheck)
        {
            bool partEdgesSatisfied = true;

            // Old edges are cleared even when there are no parameters, leaving an empty list.
            mGeneratedPartEdges.Clear();

            //Face edges:
            if (this.EdgeParameters.Count == 0)
            {
                //NOTE: No edge parameters should only be possible if we are editing in-memory parameters or
                //      operating on a 'default' face/cut
            }
            else
            {
                ProfileSide profileSide = Cope.CopeSideToProfileSide(mFaceType, mCopeParameters.CopeSide);
                Vector2 pos = new Vector2(origin.X, origin.Y);

                //Because bevel size can be 0, then it is possible that all edges can be 'empty'
                //Have to handle it, because a consequence of this means that we will get edges of the 
                //wrong vector types to assume our bevels edges were set and eg. cut is possible when this
                //can (supposedly) continue 'forever'.
                for (int i = 0; i < this.EdgeParameters.Count; ++i)
                {
                    EdgeParameters eParam = this.EdgeParameters[i];

                    // Each edge starts where the previous generated edge ended. A null edge is
                    // skipped, the next edge starts from the last good end, and the result becomes
                    // false.
                    Edge2D edge = eParam.GenerateEdge(pos, faceSize, disablePieceBoundsCheck);
                    if (edge != null)
                    {
                        edge.StartVertex.Position = ClampVertexToEdgeBoundsIfWithinTolerence(edge.StartVertex.Position, faceSize);
                        edge.EndVertex.Position = ClampVertexToEdgeBoundsIfWithinTolerence(edge.EndVertex.Position, faceSize);

                        mGeneratedPartEdges.Add(edge);
                        pos = edge.EndVertex.Position;
                    }
                    else
                    {
                        partEdgesSatisfied = false;
                    }
                }
            }

            return partEdgesSatisfied;
        }

        /// <summary>
        /// Snaps a coordinate lying within 1e-6 of 0 or of the face size onto that boundary. For
        /// example, 299.9999995 on a 300 face becomes 300. Other values pass through.
        /// </summary>
        public Vector2 ClampVertexToEdgeBoundsIfWithinTolerence(Vector2 pos, Vector2 faceSize)
        {
            double epsilon = 0.000001; //tolerance specified in mm?
            double minX = pos.X;
            double minY = pos.Y;

            if (minX < epsilon && minX > -epsilon)
            {
                minX = 0;
            }
            if (minX > faceSize.X - epsilon && minX < faceSize.X + epsilon)
            {
                minX = faceSize.X;
            }
            if (minY < epsilon && minY > -epsilon)
            {
                minY = 0;
            }
            if (minY > faceSize.Y - epsilon && minY < faceSize.Y + epsilon)
            {
                minY = faceSize.Y;
            }

            return new Vector2(minX, minY);
        }

        internal void SetGeneratedPartEdges(List<Edge2D> edges, bool isCloning = false)
        {
            //If there are edges and we not are not handling an UnknownCut (nor cloning) then
            //the edge parameters format count must == edges count
            if (edges != null)
            {
                // Generated edges must match the edge parameters one to one, except for
                // unknown-cut patterns and during cloning. A null list is stored without this
                // check.
                if (!mCopeParameters.Pattern.IsUnknownCutPattern() && !isCloning)
                {
                    if (edges.Count != mEdgeParameters.Count)
                    {
                        throw new Exception("ProfileParameters::SetGeneratedPartEdges - num edges != num edge parameters");
                    }
                }
            }

            // The list reference is stored as passed.
            mGeneratedPartEdges = edges;
        }

        internal bool GetBounds(out Vector2[] bounds, bool ignoreArcEdges = false)
        {
            bool gotBounds = false;

            // The sentinels start inverted so that the first edge's bounds replace them.
            bounds = new Vector2[2]
            {
                new Vector2(double.MaxValue, double.MaxValue),
                new Vector2(double.MinValue, double.MinValue)
            };

            if (mGeneratedPartEdges != null)
            {
                // Any stored edge that is not skipped below makes the bounds count as
                // found.
                gotBounds = mGeneratedPartEdges.Any(e => !(ignoreArcEdges && e is ArcEdge2D));

                foreach (Edge2D edge in mGeneratedPartEdges)
                {
                    if (ignoreArcEdges && edge is ArcEdge2D)
                    {
                        continue;
                    }

                    Vector2[] bnds = edge.GetBounds();
                    bounds[0].X = Math.Min(bounds[0].X, bnds[0].X);
                    bounds[0].Y = Math.Min(bounds[0].Y, bnds[0].Y);
                    bounds[1].X = Math.Max(bounds[1].X, bnds[1].X);
                    bounds[1].Y = Math.Max(bounds[1].Y, bnds[1].Y);
                }
            }

            // An unknown-cut pattern with no edges falls back to the whole profile face, from the
            // origin to its size.
            if (!gotBounds && mCopeParameters.Pattern.IsUnknownCutPattern() &&
                mCopeParameters.PieceView.GetProfileView(mFaceType) != null &&
                mCopeParameters.PieceView.GetProfileView(mFaceType).HasGeometry())
            {
                gotBounds = true;
                Vector2 size = mCopeParameters.PieceView.GetProfileView(mFaceType).ProfileSize;
                bounds[0] = Vector2.Zero;
                bounds[1] = new Vector2(size.X, size.Y);
            }

            return gotBounds;
        }
        #endregion
    }
}
