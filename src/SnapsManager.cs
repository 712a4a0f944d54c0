/*
 * Snaps a pointer position in a piece view to nearby geometry and reports the result on a
 * SnapQuery. DoSnapQuery picks a profile view, converts the query positions into that profile's
 * local coordinates, and then tries the point snaps in a fixed order (vertex, edge intersection,
 * end, midpoint, hole), stopping at the first hit. Only when none hits does it try the
 * perpendicular, on-edge and reference-line snaps. Each snap method reads the shared working
 * position and, on success, overwrites it and the snap type, drawing candidates from GetVertices
 * and GetEdges. Point snaps are kept as reference points for each profile, which later queries
 * line up with.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Utility;
using TALLENEX.StruCam;
using TALLENEX.Applications.Cam.Geometry;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// Query results live in fields rather than locals, so each DoSnapQuery call resets them first.
    /// Reference points are the only state that carries over from one query to the next, and they
    /// are kept only while the chosen profile view stays the same.
    /// </summary>
    public class SnapsManager
    {
        #region DEVN-627 : Snap Reference Points

        /// <summary>
        /// Caps the reference point list: when it is full, AddReferencePoint evicts the oldest
        /// point before adding a new one.
        /// </summary>
        private  const int MaxReferencePoints = 5;
        #endregion

        /// <summary>
        /// Supplies the profile lookup, the coordinate conversions, the snap tolerance, the view
        /// scale and the scribes.
        /// </summary>
        private PieceView mPieceView;

        /// <summary>
        /// Chosen afresh by every DoSnapQuery before any snap method runs; every snap method reads
        /// its geometry from this view, in this view's local coordinates.
        /// </summary>
        private ProfileView mProfileView;
        /// <summary>
        /// Compared with the newly chosen view so that reference points recorded on another
        /// profile, in other local coordinates, are discarded.
        /// </summary>
        private ProfileView mPreviousProfileView;

        /// <summary>
        /// Profile-local start position of the drag, or null when the query carries none; the
        /// perpendicular snap and the obsolete axis snap need it.
        /// </summary>
        private Vector2? mOriginalPosition;
        /// <summary>
        /// Working position in profile-local coordinates: it starts as the mouse position and is
        /// replaced by the snapped point of whichever snap succeeds.
        /// </summary>
        private Vector2 mPosition;

        /// <summary>
        /// Reference points that the reference-line snap aligned with, and the original position
        /// for a perpendicular snap; all three are cleared at the start of each query.
        /// </summary>
        private Vector2? mHorizontalReference;
        private Vector2? mVerticalReference;
        private Vector2? mPerpendicularReference;

        /// <summary>
        /// Profile-local points from earlier successful point snaps, oldest first, with no
        /// duplicates and at most MaxReferencePoints entries.
        /// </summary>
        private List<Vector2> mReferencePoints = new List<Vector2>();

        private SnapType mSnapType = SnapType.None;
        /// <summary>
        /// All snaps start enabled; the flag methods at the end of the class switch individual
        /// bits.
        /// </summary>
        private SnapFlags mEnabledSnaps = SnapFlags.All;
        /// <summary>
        /// Set on every query; when true, selected holes and scribes offer no snap candidates.
        /// </summary>
        private bool mIgnoreSelected = false;

        public SnapsManager(PieceView pieceView)
        {
            mPieceView = pieceView;
        }

        public SnapFlags EnabledSnaps
        {
            get { return mEnabledSnaps; }
            set { mEnabledSnaps = value; }
        }
      
        private Vector2 GetClosestPoint(Vector2 position, List<Vector2> snapPoints)
        {
            return snapPoints.OrderBy(x => (x - position).LengthSquared()).First();
        }


        /// <summary>
        /// Add a reference point to the list held.
        /// Do not accumulate so many as to bog the aplication down with excessive CPU calcualtions.
        /// </summary>
        public void AddReferencePoint(Vector2 position)
        {
            // Adding a point already in the list changes nothing, so a repeated point keeps its
            // place and is not treated as the newest. Comparison is exact equality on the vectors.
            if (!mReferencePoints.Contains(position))
            {
                // With 5 points A to E held, adding F removes A, which leaves B to F.
                while (!(mReferencePoints.Count < MaxReferencePoints))
                {
                    mReferencePoints.RemoveAt( 0 );
                }
                mReferencePoints.Add(position);
            }
        }

        /// <summary>
        /// Call when reference points may need revisiting eg know something has changed.
        /// Due to the way the snapped position inreferenece changes are not detected, so using this to bring the registered points up to date.
        /// </summary>
        private void RemoveInvalidReferencePoints()
        {
            // Normal vertex
            HashSet<Vector2> validReferences = new HashSet<Vector2>(GetVertices());

            // Midpoint reference
            foreach (Pair<Vector2, Vector2> edge in GetEdges())
            {
                // Midpoints of straight edges are valid targets because SnapToMidpoint can store
                // them as reference points.
                Vector2 referencePosition = 0.5 * (edge.First + edge.Second);
                validReferences.Add(referencePosition);
            }

            // Arcs are left out of GetEdges, so their midpoints are added here from the halfway
            // position along the arc.
            foreach (Edge2D edge in mProfileView.SolidGeometry.Edges)
            {
                ArcEdge2D arc = edge as ArcEdge2D;
                if (arc != null)
                {
                    Vector2 referencePosition = arc.GetPositionAlongEdge(0.5f);
                    validReferences.Add(referencePosition);
                }
            }

            // Keeps only the stored points that exactly equal a current vertex or midpoint. A
            // stored edge intersection that is not also a vertex is dropped here.
            validReferences.IntersectWith(mReferencePoints);

            // The list is rebuilt from the set, so it can only shrink here and still holds no
            // duplicates.
            mReferencePoints = validReferences.ToList();
        }

        /// <summary>
        /// Returns whether a snap query has resulted in the original position being snapped automatically to a sensible position.
        /// </summary>
        public bool DoSnapQuery(SnapQuery snapQuery, bool ignoreSelected)
        {
            // Resets every per-query field and every query output, so a query that finds no snap
            // reports None with null positions.
            mIgnoreSelected = ignoreSelected;
            mVerticalReference = null;
            mHorizontalReference = null;
            mPerpendicularReference = null;
            mSnapType = SnapType.None;

            snapQuery.SnapPosition = null;
            snapQuery.HorizontalReference = null;
            snapQuery.VerticalReference = null;
            snapQuery.PerpendicularReference = null;

            if (snapQuery.OriginalPosition.HasValue)
            {
                // When there is a drag origin, the face is chosen from the origin's Y, and the
                // mouse is measured in that same face's coordinates even if it has moved over
                // another face.
                mProfileView = mPieceView.GetClosestFace(snapQuery.OriginalPosition.Value.Y);
                mOriginalPosition = snapQuery.OriginalPosition - mProfileView.ProfileOffset;
                mPosition = snapQuery.MousePosition - mProfileView.ProfileOffset;
            }
            else
            {
                // Without an origin, the piece view picks the profile under the mouse and returns
                // the profile-local mouse position.
                mPieceView.ConvertGlobalPointToProfilePoint(snapQuery.MousePosition, out mPosition, out mProfileView);
                mOriginalPosition = null;
            }

            // Stored reference points belong to one profile's coordinates, so switching profile
            // clears them.
            if (mProfileView != mPreviousProfileView)
            {
                mReferencePoints.Clear();
                mPreviousProfileView = mProfileView;
            }

            // The very first thing that we want to do is try and find a position for the 
            // mouse that is very close to an EXISTING vertex on the profile.
            if (!(!SnapToVertex()
                && !SnapToEdgeIntersection()
                && !SnapToEnd()
                && !SnapToMidpoint()
                && !SnapToHole()))
            {
                #region DEVN-627 : Snap Reference Points

                // A snap has been found, so remember the snapped position as a reference point
                // that later queries can extend reference lines from.
                AddReferencePoint(mPosition); 
                #endregion
            }
            else
            {
                #region DEVN-627 : Snap Reference Points

                // The second thing that we want to do is find out if the current mouse position
                // has been dragged close to any existing reference points, so that more complicated
                // snap queries can be performed when the user is dragging around.
                RemoveInvalidReferencePoints();

                // This phase runs only when no point snap hit, after stale reference points have
                // been pruned. The first success ends the chain, and a successful snap here is not
                // stored as a reference point.
                if (
                    !SnapToEdgePerpendicular() &&
                    !SnapToEdge() &&
                    !SnapToReferenceLines())
                {
                    // SnapAlongAxes was removed because it was made redundant by the reference line functionality in the last block.
                }
                #endregion
            }

            // Results are turned back from profile-local to global coordinates through the same
            // profile view that was used on the way in.
            snapQuery.SnapType = mSnapType;
            if (mSnapType != SnapType.None)
                snapQuery.SnapPosition = mPieceView.ConvertProfilePointToGlobalPoint(mProfileView, mPosition);
            if (mHorizontalReference.HasValue)
                snapQuery.HorizontalReference = mPieceView.ConvertProfilePointToGlobalPoint(mProfileView, mHorizontalReference.Value);
            if (mVerticalReference.HasValue)
                snapQuery.VerticalReference = mPieceView.ConvertProfilePointToGlobalPoint(mProfileView, mVerticalReference.Value);
            if (mPerpendicularReference.HasValue)
                snapQuery.PerpendicularReference = mPieceView.ConvertProfilePointToGlobalPoint(mProfileView, mPerpendicularReference.Value);
            // True exactly when one of the snap methods succeeded and set a snap type.
            return mSnapType != SnapType.None;
        }

        [Obsolete("This case is covered by the snap to reference point making SnapAlongAxes redundant")]
        private bool SnapAlongAxes()
        {
            // Each axis is handled on its own: X snaps to the origin's X when within tolerance,
            // and the same for Y, so both can snap together.
            if ((mEnabledSnaps & SnapFlags.AlongAxes) == 0 || !mOriginalPosition.HasValue) return false;

            double snapTolerance = mPieceView.ScaledSnapTolerance;
            bool snapToAxes = false;

            if (Math.Abs(mOriginalPosition.Value.X - mPosition.X) <= snapTolerance)
            {
                mPosition.X = mOriginalPosition.Value.X;
                snapToAxes = true;
            }

            if (Math.Abs(mOriginalPosition.Value.Y - mPosition.Y) <= snapTolerance)
            {
                mPosition.Y = mOriginalPosition.Value.Y;
                snapToAxes = true;
            }

            return snapToAxes;
        }

        private bool SnapToVertex()
        {
            if ((mEnabledSnaps & SnapFlags.Vertex) == 0) return false;

            // Vertices are materialised once, because the lazy iterator would otherwise walk the
            // geometry again.
            List<Vector2> validVertices = GetVertices().ToList();

            // We're going to remeber all of the points that do satisfy the
            // snap tolerance and then find the closest one at the end.
            List<Vector2> candidateVertices = new List<Vector2>();

            // We'll be using the square of the snap tolerance to save us from
            // generating square roots all the time...
            double snapTolerance = mPieceView.ScaledSnapTolerance;
            double squaredSnapTolerance = snapTolerance * snapTolerance;

            // Go through all of the vertices in the geometry and generate a
            // list of ones that pass our basic test of when to snap.
            foreach (Vector2 v in validVertices)
            {
                double distance = (v - mPosition).LengthSquared();
                // Strictly less than, so a vertex exactly at the tolerance distance is not a
                // candidate.
                if (distance < squaredSnapTolerance)
                {
                    candidateVertices.Add(v);
                }
            }

            // So now we have a list of all the candidate snap positions
            // and we need to determine which one is actually the closest.
            if (candidateVertices.Count > 0)
            {
                // Several vertices can lie within tolerance; the closest one wins.
                mPosition = GetClosestPoint(mPosition, candidateVertices);
                mSnapType = SnapType.Vertex;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Lazily yields solid vertices, hole centres (and the end of each slot), holes from the
        /// opposite face when they show through, and scribe contour points. Duplicate positions are
        /// possible.
        /// </summary>
        private IEnumerable<Vector2> GetVertices()
        {
            foreach (Vertex2D vertex in mProfileView.SolidGeometry.Vertices)
            {
                Vector2 position1 = vertex.Position;
                yield return position1;
            }

            // Now that we know where the background geometry exists we should ensure that there
            // are plenty of snaps on that. We can snap to the tops of holes, and off onto the
            // sides that are being obscured by the geometry.

            #region Punch Snaps
            foreach (HoleView hole in mProfileView.ParentPieceView.Holes.Where(x => x.Face == mProfileView.FaceType))
            {
                // Selected holes are skipped only when the query asked for it, so a selected item
                // offers no points of its own.
                if (mIgnoreSelected && hole.Selected) continue;

                Vector2 position2 = hole.Position;
                yield return position2;
                if (hole.HoleType == HoleType.Slot || hole.HoleType == HoleType.SquareSlot)
                {
                    position2 = hole.SlotEndPosition;
                    yield return position2;
                }
            }
            // Holes from the opposite face are mirrored in Y into this profile, and pop marks are
            // left out. With a profile height of 100, a hole at Y 30 appears at Y 70.
            if (mProfileView.HoleVisibleFromOtherSide())
            {
                FaceType oppositeFace = FaceTypeFunctions.GetSharedFaceType(mProfileView.FaceType);

                foreach (HoleView hole in mProfileView.ParentPieceView.Holes.Where(x => x.Face == oppositeFace && !(x.HoleType == HoleType.PopMark)))
                {
                    if (mIgnoreSelected && hole.Selected) continue;

                    Vector2 position2 = hole.Position;
                    position2.Y = mProfileView.ProfileSize.Y - position2.Y;
                    yield return position2;

                    if (hole.HoleType == HoleType.Slot || hole.HoleType == HoleType.SquareSlot)
                    {
                        position2 = hole.SlotEndPosition;
                        position2.Y = mProfileView.ProfileSize.Y - position2.Y;
                        yield return position2;
                    }
                }
            }

            #endregion

            #region Scribe Snap
            foreach (Scribe scribe in mProfileView.ParentPieceView.Scribes.Where(x => x.Face == mProfileView.FaceType))
            {
                if (mIgnoreSelected && scribe.Selected) continue;

                foreach (ScribePart part in scribe.Parts)
                {
                    // Each contour edge gives its start, and the final end is added once below, so
                    // a contour of n edges yields n + 1 points.
                    for (int i = 0; i < part.Contour.Edges.Count; i++)
                    {
                        Vector2 position3 = part.Contour.Edges[i].Start;
                        yield return position3;
                    }
                    if (part.Contour.Edges.Count > 0)
                    {
                        Vector2 position4 = part.Contour.Edges.Last().End;
                        yield return position4;
                    }

                }
            }
            #endregion
        }
        /// <summary>
        /// Yields straight segments as start and end pairs: straight solid edges, two full-width
        /// horizontal lines for each internal plate, and every scribe contour segment.
        /// </summary>
        private IEnumerable<Pair<Vector2, Vector2>> GetEdges()
        {
            foreach (Face2D face in mProfileView.SolidGeometry.Faces)
            {
                foreach (Loop2D loop in face.Loops)
                {
                    foreach (Edge2D edge in loop.Edges)
                    {
                        // We're making the assumpsion here that all edges will
                        // be composed of vertices, and that if we grab these
                        // then we will get all of the possible snap points
                        // that we have to deal with.
                        if (edge.GetType() != typeof(ArcEdge2D))
                        {
                            yield return new Pair<Vector2, Vector2>(
                                                           edge.StartVertex.Position,
                                                           edge.EndVertex.Position);
                        }
                    }
                }
            }

            // Each plate gives lines at Y = Positions.First and Y = Positions.Second, running from
            // X 0 to the profile width.
            foreach (InternalPlateDef plate in mProfileView.InternalPlates)
            {
                //start
                yield return new Pair<Vector2, Vector2>(
                                new Vector2(0, plate.Positions.First),
                                new Vector2(mProfileView.ProfileSize.X, plate.Positions.First));

                //end
                yield return new Pair<Vector2, Vector2>(
                                new Vector2(0, plate.Positions.Second),
                                new Vector2(mProfileView.ProfileSize.X, plate.Positions.Second));


            }

            #region Scribe Snap
            foreach (Scribe scribe in mPieceView.Scribes.Where(x => x.Face == mProfileView.FaceType))
            {
                if (mIgnoreSelected && scribe.Selected) continue;

                foreach (ScribePart part in scribe.Parts)
                {
                    for (int i = 0; i < part.Contour.Edges.Count; i++)
                    {
                        Vector2 first = part.Contour.Edges[i].Start;
                        Vector2 second = part.Contour.Edges[i].End;

                        yield return new Pair<Vector2, Vector2>(first, second);
                    }
                }
            }
            #endregion
        }

        private bool SnapToMidpoint()
        {
            if ((mEnabledSnaps & SnapFlags.MidPoint) == 0) return false;

            List<Vector2> candidateVertices = new List<Vector2>();
            // This tolerance is 5 divided by the view scale, so it shrinks as the scale grows: at
            // scale 2 it is 2.5.
            double tolerance = (5.0f / mPieceView.ViewScale);

            foreach (Pair<Vector2, Vector2> edge in GetEdges())
            {
                double intersectionParam;
                // The mouse only needs to be near the edge itself; the candidate is the edge's
                // midpoint. A mouse at (9, 0.5) on the edge from (0,0) to (10,0) gives the
                // candidate (5,0), even though that point is 4 away.
                if (Functions.PointLineIntersection2D(mPosition, edge.First, edge.Second, out intersectionParam, tolerance))
                {
                    Vector2 referencePosition = 0.5 * (edge.First + edge.Second);
                    candidateVertices.Add(referencePosition);
                }
            }

            // Arcs take the same approach: being near the arc offers the position halfway along
            // it.
            foreach (Edge2D edge in mProfileView.SolidGeometry.Edges)
            {
                ArcEdge2D arc = edge as ArcEdge2D;
                if (arc != null)
                {
                    if (arc.PointOnEdge(mPosition, (5.0f / mPieceView.ViewScale)))
                    {
                        Vector2 referencePosition = arc.GetPositionAlongEdge(0.5f);

                        candidateVertices.Add(referencePosition);
                    }
                }
            }

            // When the mouse is near several edges, the midpoint closest to the mouse wins.
            if (candidateVertices.Count > 0)
            {
                mPosition = GetClosestPoint(mPosition, candidateVertices);
                mSnapType = SnapType.MidPoint;
                return true;
            }
            else
            {
                return false;
            }
        }

        private bool SnapToEnd()
        {
            if ((mEnabledSnaps & SnapFlags.End) == 0) return false;

            List<Vector2> candidateVertices = new List<Vector2>();

            // Unlike GetEdges, this includes arc edges, so arc endpoints are end candidates too.
            // Shared corners appear more than once, which does not affect the result.
            foreach (Face2D face in mProfileView.SolidGeometry.Faces)
            {
                foreach (Loop2D loop in face.Loops)
                {
                    foreach (Edge2D edge in loop.Edges)
                    {
                        candidateVertices.Add(edge.StartVertex.Position);
                        candidateVertices.Add(edge.EndVertex.Position);
                    }
                }
            }

            #region Scribe Snap
            // Both ends of every scribe segment are candidates, with selected scribes skipped on
            // request.
            foreach (Scribe scribe in mPieceView.Scribes.Where(x => x.Face == mProfileView.FaceType))
            {
                if (mIgnoreSelected && scribe.Selected) continue;
                foreach (ScribePart part in scribe.Parts)
                {
                    for (int i = 0; i < part.Contour.Edges.Count; i++)
                    {
                        Vector2 first = part.Contour.Edges[i].Start;
                        Vector2 second = part.Contour.Edges[i].End;

                        candidateVertices.Add(first);
                        candidateVertices.Add(second);
                    }
                }
            }
            #endregion

            List<Vector2> finalVertices = new List<Vector2>();

            double tolerance = mPieceView.ScaledSnapTolerance;
            double toleranceSquared = tolerance * tolerance;

            foreach (Vector2 position in candidateVertices)
            {
                double distanceSquared = (position - mPosition).LengthSquared();
                // The same strict squared-distance test as the vertex snap.
                if (distanceSquared < toleranceSquared)
                {
                    finalVertices.Add(position);
                }
            }

            if (finalVertices.Count > 0)
            {
                mPosition = GetClosestPoint(mPosition, finalVertices);
                mSnapType = SnapType.End;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Punch snaps.
        /// </summary>
        private bool SnapToHole()
        {
            // The same hole candidates as GetVertices (slot ends, mirrored opposite-face holes,
            // pop marks excluded), but on their own, so a hit reports SnapType.Hole.
            if ((mEnabledSnaps & SnapFlags.Hole) == 0) return false;

            List<Vector2> candidateVertices = new List<Vector2>();

            foreach (HoleView hole in mProfileView.ParentPieceView.Holes.Where(x => x.Face == mProfileView.FaceType))
            {
                if (mIgnoreSelected && hole.Selected) continue;

                candidateVertices.Add(hole.Position);
                if (hole.HoleType == HoleType.Slot || hole.HoleType == HoleType.SquareSlot)
                {
                    candidateVertices.Add(hole.SlotEndPosition);
                }
            }
            if (mProfileView.HoleVisibleFromOtherSide())
            {
                FaceType oppositeFace = FaceTypeFunctions.GetSharedFaceType(mProfileView.FaceType);
                foreach (HoleView hole in mProfileView.ParentPieceView.Holes.Where(x => x.Face == oppositeFace && !(x.HoleType == HoleType.PopMark)))
                {
                    if (mIgnoreSelected && hole.Selected) continue;

                    Vector2 position = hole.Position;
                    // Mirrors the opposite-face hole into this profile's Y, as in GetVertices.
                    position.Y = mProfileView.ProfileSize.Y - position.Y;
                    candidateVertices.Add(position);

                    if (hole.HoleType == HoleType.Slot || hole.HoleType == HoleType.SquareSlot)
                    {
                        position = hole.SlotEndPosition;
                        position.Y = mProfileView.ProfileSize.Y - position.Y;
                        candidateVertices.Add(position);
                    }
                }
            }

            List<Vector2> finalVertices = new List<Vector2>();

            double tolerance = mPieceView.ScaledSnapTolerance;
            double toleranceSquared = tolerance * tolerance;

            // Only candidates strictly within the scaled snap tolerance are kept; the closest of
            // them wins.
            foreach (Vector2 position in candidateVertices)
            {
                double distanceSquared = (position - mPosition).LengthSquared();
                if (distanceSquared < toleranceSquared)
                {
                    finalVertices.Add(position);
                }
            }

            if (finalVertices.Count > 0)
            {
                mPosition = GetClosestPoint(mPosition, finalVertices);
                mSnapType = SnapType.Hole;
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Aligns X and Y independently with nearby reference points, so the result can take X from
        /// one reference and Y from another.
        /// </summary>
        private bool SnapToReferenceLines()
        {
            if ((mEnabledSnaps & SnapFlags.Reference) == 0) return false;

            double snapTolerance = mPieceView.ScaledSnapTolerance;

            List<Pair<double, Vector2>> candidateY = new List<Pair<double, Vector2>>();
            List<Pair<double, Vector2>> candidateX = new List<Pair<double, Vector2>>();

            // A copy is used so that adding the original position does not store it as a lasting
            // reference point.
            List<Vector2> referencePoints = new List<Vector2>(mReferencePoints);
            if (mOriginalPosition.HasValue)
            {
                // By adding the original position as a reference point we can ensure that
                // none of the points themselves are snapped to, and only the lines
                // extended from them.
                referencePoints.Add(mOriginalPosition.Value);
            }
            // With tolerance 5, references (10,50) and (40,12), and a mouse at (12,14): the X
            // distances are 2 and 28, and the Y distances are 36 and 2.
            foreach (Vector2 reference in referencePoints)
            {
                Vector2 distance = reference - mPosition;
                distance.X = Math.Abs(distance.X);
                distance.Y = Math.Abs(distance.Y);
                if (distance.X < snapTolerance)
                {
                    candidateX.Add(new Pair<double, Vector2>(distance.X, reference));
                }
                if (distance.Y < snapTolerance)
                {
                    candidateY.Add(new Pair<double, Vector2>(distance.Y, reference));
                }
            }

            bool snapped = false;
            // In that example X becomes 10 and the vertical reference is (10,50); then Y becomes
            // 12 and the horizontal reference is (40,12), giving (10,12).
            if (candidateX.Count > 0)
            {
                Pair<double, Vector2> closest = candidateX.OrderBy(x => x.First).First();

                // Snap the X position to the required reference point.
                mVerticalReference = closest.Second;
                mPosition.X = closest.Second.X;
                snapped = true;
            }
            if (candidateY.Count > 0)
            {
                Pair<double, Vector2> closest = candidateY.OrderBy(x => x.First).First();

                // Snap the Y position to the required reference point.
                mHorizontalReference = closest.Second;
                mPosition.Y = closest.Second.Y;
                snapped = true;
            }
            if (snapped)
            {
                mSnapType = SnapType.Reference;
                return true;
            }
            return false;
        }

        private bool SnapToEdgeIntersection()
        {
            if ((mEnabledSnaps & SnapFlags.EdgeIntersection) == 0) return false;

            List<Vector2> candidateCurves = new List<Vector2>();

            // Lazy enumerable: Count and ElementAt walk GetEdges again on each call.
            IEnumerable<Pair<Vector2, Vector2>> edges = GetEdges();

            for (int i = 0; i < edges.Count(); ++i)
            {
                // Each unordered pair of straight edges is tested once, because j starts after i.
                for (int j = i + 1; j < edges.Count(); ++j)
                {
                    Vector2 l1s = edges.ElementAt(i).First;
                    Vector2 l1e = edges.ElementAt(i).Second;
                    Vector2 l2s = edges.ElementAt(j).First;
                    Vector2 l2e = edges.ElementAt(j).Second;
                    Vector2 l1 = l1e - l1s;

                    double rat1;
                    double rat2;
                    if (Functions.LineLineIntersectionFractions2D(l1s, l1e, l2s, l2e, out rat1, out rat2, 1e-06))
                    {
                        // The point is kept when it lies within edge i (a fraction from 0 to 1).
                        // For edge i from (0,0) to (10,0) and a vertical edge at X 4, rat1 is 0.4,
                        // giving (4,0).
                        if (rat1 >= 0 && rat1 <= 1)
                        {
                            Vector2 referencePosition = l1s + l1 * rat1;
                            candidateCurves.Add(referencePosition);
                        }
                    }
                }
            }

            // Arcs are not intersected; their endpoints are offered as intersection candidates
            // instead.
            foreach (Edge2D edge in mProfileView.SolidGeometry.Edges)
            {
                if (edge.GetType() == typeof(ArcEdge2D))
                {
                    candidateCurves.Add(edge.StartVertex.Position);
                    candidateCurves.Add(edge.EndVertex.Position);
                }
            }

            // Distinct drops repeats, such as a corner found by several pairs, before the
            // tolerance filter.
            candidateCurves = candidateCurves.Distinct().ToList();

            List<Vector2> vertices = new List<Vector2>();

            double tolerance = mPieceView.ScaledSnapTolerance;
            double toleranceSquared = tolerance * tolerance;

            foreach (Vector2 position in candidateCurves)
            {
                double distanceSquared = (position - mPosition).LengthSquared();
                if (distanceSquared < toleranceSquared)
                {
                    vertices.Add(position);
                }
            }

            if (vertices.Count > 0)
            {
                mPosition = GetClosestPoint(mPosition, vertices);
                mSnapType = SnapType.EdgeIntersection;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Projects the mouse onto every straight edge and every arc, and snaps to the nearest
        /// projection within tolerance.
        /// </summary>
        private bool SnapToEdge()
        {
            if ((mEnabledSnaps & SnapFlags.Edge) == 0) return false;

            List<Vector2> vertices = new List<Vector2>();

            double tolerance = mPieceView.ScaledSnapTolerance;
            double toleranceSquared = tolerance * tolerance;

            foreach (Pair<Vector2, Vector2> edge in GetEdges())
            {
                Vector2 l1s = edge.First;
                Vector2 l1e = edge.Second;
                Vector2 l1 = l1e - l1s;

                // The % result divided by the squared length is used as the fraction along the
                // edge. With % acting as a dot product, an edge from (0,0) to (10,0) and a mouse
                // at (4,1) give 40 / 100 = 0.4, which places the nearest point at (4,0).
                double rat1 = (mPosition - l1s) % l1;
                rat1 /= l1.LengthSquared();

                // Clamping keeps the point on the segment: beyond either end it becomes that
                // endpoint.
                rat1 = MathHelper.Clamp(rat1, 0, 1);
                Vector2 referencePosition = l1s + l1 * rat1;

                // Inclusive test, unlike the strict point snaps.
                if ((mPosition - referencePosition).LengthSquared() <= toleranceSquared)
                {
                    vertices.Add(referencePosition);
                }
            }

            foreach (Edge2D edge in mProfileView.SolidGeometry.Edges)
            {
                ArcEdge2D arc = edge as ArcEdge2D;
                if (arc != null)
                {
                    // The point on the arc's circle nearest the mouse lies along the ray from the
                    // centre. With centre (0,0), radius 10 and a mouse at (0,11), it is (0,10).
                    Vector2 tangent = mPosition - arc.Centre;
                    tangent.Normalize();
                    Vector2 referencePosition = arc.Centre + (arc.Radius * tangent);

                    // The projected point must also lie within the arc's angular span, checked
                    // with a tight fixed tolerance.
                    if ((mPosition - referencePosition).LengthSquared() <= toleranceSquared &&
                        arc.PointOnEdge(referencePosition, 0.001))
                    {
                        vertices.Add(referencePosition);
                    }
                }
            }

            if (vertices.Count > 0)
            {
                mPosition = GetClosestPoint(mPosition, vertices);
                mSnapType = SnapType.Edge;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Snaps to the foot of the perpendicular dropped from the drag origin onto an edge that
        /// the mouse is near, and records the origin as the perpendicular reference.
        /// </summary>
        private bool SnapToEdgePerpendicular()
        {
            if ((mEnabledSnaps & SnapFlags.EdgePerpendicular) == 0) return false;

            // This test is invalid if we don't have a previous position
            if (!mOriginalPosition.HasValue)
                return false;

            List<SnapPointReference> candidatePoints = new List<SnapPointReference>();

            double tolerance = mPieceView.ScaledSnapTolerance;
            double toleranceSquared = tolerance * tolerance;

            foreach (Pair<Vector2, Vector2> edge in GetEdges())
            {
                Vector2 l1s = edge.First;
                Vector2 l1e = edge.Second;
                double lineIntersectionParam;

                // Need to check if the mouse position lies on or near this line
                if (Functions.PointLineIntersection2D(mPosition, l1s, l1e, out lineIntersectionParam, 5.0f / mPieceView.ViewScale))
                {
                    Vector2 l1 = l1e - l1s;

                    // This projects the origin, not the mouse. With origin (3,5), an edge from
                    // (0,0) to (10,0) and a mouse near (7,0.2), the fraction is 0.3 and the foot
                    // is (3,0).
                    double rat1 = (mOriginalPosition.Value - l1s) % l1;
                    rat1 /= l1.LengthSquared();
                    // The foot must fall within the segment; a foot past either end gives no
                    // candidate for that edge.
                    if (rat1 >= 0 && rat1 <= 1)
                    {
                        Vector2 referencePosition = l1s + l1 * rat1;

                        SnapPointReference p;
                        p.SnapPoint = referencePosition;
                        p.ReferencePoint = mOriginalPosition.Value;
                        p.ReferenceType = ReferenceType.Perpendicular;
                        candidatePoints.Add(p);

                    }
                }
            }

            if (candidatePoints.Count > 0)
            {
                // Pick the candidate with the minimum distance between the snap point
                // and the current mouse position.
                SnapPointReference best = candidatePoints.OrderBy(x=>(x.SnapPoint - mPosition).LengthSquared()).First();

                // The snapped point can be far from the mouse, because only the mouse's nearness
                // to the line was required.
                mPosition = best.SnapPoint;
                mPerpendicularReference = best.ReferencePoint;
                mSnapType = SnapType.EdgePerpendicular;
                
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Turns the given flag bits on or off as a group.
        /// </summary>
        public void SetSnapsState(SnapFlags snapFlags, bool enabled)
        {
            if (enabled)
                EnableSnaps(snapFlags);
            else
                DisableSnaps(snapFlags);
        }

        public void EnableSnaps(SnapFlags snapFlags)
        {
            mEnabledSnaps |= snapFlags;
        }

        public void DisableSnaps(SnapFlags snapFlags)
        {
            // Clears only the given bits and leaves all others as they were.
            mEnabledSnaps &= ~snapFlags;
        }
        /// <summary>
        /// True if any bit of the given flags is enabled, so a mask with several bits needs just
        /// one of them.
        /// </summary>
        public bool IsSnapEnabled(SnapFlags snapFlag)
        {
            return (mEnabledSnaps & snapFlag) != 0;
        }
    }
}
