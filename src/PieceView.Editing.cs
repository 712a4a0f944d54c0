/*
 * Edits a piece shown as one profile view per face and answers layout questions about it. Static
 * tables translate between this view's face and shape types and the StruCam and DSTV types, and
 * the shape-based face rules read the DSTV table. The editing methods work on the shared holes,
 * scribes, splits, profile views and cope held by the class. Chop/extend, rotate and mirror move
 * those features first and then resize or flip each profile view. Rotations and cut removal then
 * refresh the layout and re-run cope detection, so the copes are rebuilt from the geometry as it
 * stands after the change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.DSTV;
using static TALLENEX.DSTV.DstvUtility;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.StruCad;
using TALLENEX.Shared.Utility;
using TALLENEX.StruCam;
using Shape = TALLENEX.DSTV.DstvUtility.Shape;
using ToolType = TALLENEX.StruCam.ToolType;

namespace TALLENEX.Applications.Cam
{
    public partial class PieceView : IUnitsProvider
    {
        #region StruCam Converters

        /// <summary>
        /// Maps each of the five listed face types to its StruCam face. FaceHasInternalPlates reads
        /// it with the indexer, so a face type that is not one of these keys throws there.
        /// </summary>
        public static readonly Dictionary<FaceType, TALLENEX.StruCam.Face> FaceTypeToStruCamFace = new Dictionary<FaceType, TALLENEX.StruCam.Face>()
                                                                                                  {
                                                                                                      {FaceType.Unknown, StruCam.Face.None},
                                                                                                      {FaceType.WebFront, StruCam.Face.WebFront},
                                                                                                      {FaceType.BotFlange, StruCam.Face.BottomFlange},
                                                                                                      {FaceType.TopFlange, StruCam.Face.TopFlange},
                                                                                                      {FaceType.WebRear, StruCam.Face.WebRear}
                                                                                                  };

        /// <summary>
        /// Reverse of FaceTypeToStruCamFace. The pairs match one to one, so converting a face both
        /// ways returns the face you started with.
        /// </summary>
        public static readonly Dictionary<StruCam.Face, FaceType> StruCamFaceToFaceType = new Dictionary<StruCam.Face, FaceType>()
                                                                                              {
                                                                                                  {StruCam.Face.None, FaceType.Unknown},
                                                                                                  {StruCam.Face.WebFront, FaceType.WebFront},
                                                                                                  {StruCam.Face.BottomFlange, FaceType.BotFlange},
                                                                                                  {StruCam.Face.TopFlange, FaceType.TopFlange},
                                                                                                  {StruCam.Face.WebRear, FaceType.WebRear}
                                                                                              };

        /// <summary>
        /// Multiple and OblongSlot both map to HoleType.Unknown, so this map cannot be inverted to
        /// recover the tool type. A tool type missing from this map makes the indexer throw.
        /// </summary>
        private static readonly Dictionary<StruCam.ToolType, HoleType> HoleTypeMap = new Dictionary<StruCam.ToolType, HoleType>()
                                                                                     {
                                                                                         {StruCam.ToolType.CounterSink, HoleType.CounterSunk},
                                                                                         {StruCam.ToolType.LeftThread, HoleType.LeftThreaded},
                                                                                         {StruCam.ToolType.Multiple, HoleType.Unknown},
                                                                                         {StruCam.ToolType.PopMark, HoleType.PopMark},
                                                                                         {StruCam.ToolType.RightThread, HoleType.RightThreaded},
                                                                                         {StruCam.ToolType.Round, HoleType.Regular},
                                                                                         {StruCam.ToolType.SquarePunch, HoleType.Square},
                                                                                         {StruCam.ToolType.SquareSlotMiller, HoleType.SquareSlot},
                                                                                         {StruCam.ToolType.OblongSlot, HoleType.Unknown},
                                                                                         {StruCam.ToolType.BlindHole, HoleType.BlindHole}
                                                                                     };

        #endregion StruCam Converters

        #region DSTV Converters

        /// <summary>
        /// Several shape types share one DSTV shape: beams, columns, joists and asymmetric beams
        /// all become UBOrUC, square and rectangular hollow sections both become RHS, and both
        /// channel types become PFC. A DSTV value therefore cannot be turned back into a single
        /// shape type. Flat and unknown sections both map to UNDEFINED. FaceHasInternalPlates
        /// switches on this table, so a shape type missing from it throws there.
        /// </summary>
        public static readonly Dictionary<ShapeType, TALLENEX.DSTV.DstvUtility.Shape> StruCamShapeTypeToDSTVShapeType = new Dictionary<ShapeType, Shape>()
                                                                                                                       {
                                                                                                                           {ShapeType.Unknown, Shape.UNDEFINED},
                                                                                                                           {ShapeType.AsymmetricBeamSection, Shape.UBOrUC},
                                                                                                                           {ShapeType.CircularHollowSection, Shape.CHS},
                                                                                                                           {ShapeType.CircularSection, Shape.RND},
                                                                                                                           {ShapeType.FlatSection, Shape.UNDEFINED},
                                                                                                                           {ShapeType.ParallelFlangeChannels, Shape.PFC},
                                                                                                                           {ShapeType.RectangularHollowSection, Shape.RHS},
                                                                                                                           {ShapeType.RightSquareAngle, Shape.RSA},
                                                                                                                           {ShapeType.RolledSteelChannels, Shape.PFC},
                                                                                                                           {ShapeType.RolledSteelJoists, Shape.UBOrUC},
                                                                                                                           {ShapeType.SquareHollowSection, Shape.RHS},
                                                                                                                           {ShapeType.TeeSection, Shape.SHS},
                                                                                                                           {ShapeType.UniversalBeam, Shape.UBOrUC},
                                                                                                                           {ShapeType.UniversalColumn, Shape.UBOrUC}
                                                                                                                       };

        #endregion DSTV Converters

        #region DebugLayout Variables

        /// <summary>
        /// Static, so every PieceView instance reads and writes the same lists. They are keyed by
        /// StruCam face, not by this view's FaceType.
        /// </summary>
        public static Dictionary<TALLENEX.StruCam.Face, List<PieceViewDebugRenderPrimitive>> ms_ConstructDebugRenderPrimitives = new Dictionary<TALLENEX.StruCam.Face, List<PieceViewDebugRenderPrimitive>>();

        #endregion DebugLayout Variables

        #region DI Compliance

        /// <summary>
        /// Hit-tests the point against the dimension lines drawn on the profile view it falls in.
        /// It returns the first matching measurement in list order, without comparing distances.
        /// Every X coordinate goes through GetShrunkPosition, so the point and the dimension ends
        /// are compared in the same virtually spaced coordinates.
        /// </summary>
        internal bool GetMeasurement(Vector2 point, double tolerance, out Measurement closestMeasurement)
        {
            ProfileView profView;
            Vector2 profilePoint;
            ConvertGlobalPointToProfilePoint(point, out profilePoint, out profView);
            // The point is shrunk the same way as the measurement ends below; without this, points
            // to the right of a shrunk gap would miss their dimension.
            profilePoint.X = GetShrunkPosition(profilePoint.X);
            double u;
            foreach (Measurement m in mMeasurements.Where(x => x.Face == profView.FaceType))
            {
                var ms = m.StartPosition;
                var me = m.EndPosition;

                //shrink these points for virtual spacing
                ms.X = GetShrunkPosition((float)ms.X);
                me.X = GetShrunkPosition((float)me.X);

                // move the positions with the dim's offset
                if (m.Type == MeasurementType.Aligned)
                {
                    // The offset moves the whole dimension line sideways along (-v.Y, v.X), which
                    // is v turned a quarter turn counter-clockwise. Example: ms (0,0) and me
                    // (10,0) give o = (0,1); an offset of 5 moves both ends to Y = 5.
                    var v = me - ms;
                    var o = new Vector2(-v.Y, v.X);
                    o.Normalize();
                    var os = o * m.Offset;
                    ms += os;
                    me += os;
                }
                else if (m.Type == MeasurementType.Horizontal)
                {
                    // Both ends take the end point's Y plus the offset, so the start's own Y does
                    // not matter. Example: me.Y 20 and offset 5 put the line at Y = 25.
                    me.Y += m.Offset;
                    ms.Y = me.Y;
                }
                else if (m.Type == MeasurementType.Vertical)
                {
                    // Same as the horizontal case on the other axis: both ends sit at the end
                    // point's X plus the offset.
                    me.X += m.Offset;
                    ms.X = me.X;
                }

                // The out value u is not needed here. Only the within-tolerance test decides the
                // hit.
                if (Functions.PointLineIntersection2D(profilePoint, ms, me, out u, tolerance))
                {
                    closestMeasurement = m;
                    return true;
                }
            }

            // No measurement on this face was within tolerance.
            closestMeasurement = null;

            return false;
        }

        //returns true if bounds were found for given cope side and face types
        internal bool GetCopeBounds(CopeSide side, FaceType face, out Vector2 min, out Vector2 max)
        {
            // Single-face form of the overload below.
            return GetCopeBounds(side, new[] { face }, out min, out max);
        }

        //returns true if bounds were found for given cope side and face types
        internal bool GetCopeBounds(CopeSide side, FaceType[] faces, out Vector2 min, out Vector2 max)
        {
            // min and max start at the opposite extremes so that the first edge sets both corners.
            // If nothing is found they keep these values, so check the return value before using
            // them.
            var foundCopeBounds = false;
            max = new Vector2(double.MinValue, double.MinValue);
            min = new Vector2(double.MaxValue, double.MaxValue);

            // With no cope the result is false and the extremes are left unchanged.
            if (mCope != null)
            {
                var cParams = mCope.GetSideParameters(side);
                foreach (var f in faces)
                {
                    // Faces without stitched edges are skipped rather than failing the lookup.
                    if (cParams.GeneratedStitchedEdges.ContainsKey(f) == false) continue;

                    var contour = cParams.GeneratedStitchedEdges[f];
                    if (contour != null)
                    {
                        // A contour that is present but empty still counts as found, even though
                        // it leaves min and max at their starting extremes.
                        foundCopeBounds = true;
                        foreach (var edge in contour)
                        {
                            // Index 0 is taken as the low corner and index 1 as the high corner.
                            // Example: edges bounded by (0,0)-(5,2) and (3,-1)-(8,1) give min
                            // (0,-1) and max (8,2).
                            var edgeBounds = edge.GetBounds();
                            min.X = Math.Min(min.X, edgeBounds[0].X);
                            min.Y = Math.Min(min.Y, edgeBounds[0].Y);
                            max.X = Math.Max(max.X, edgeBounds[1].X);
                            max.Y = Math.Max(max.Y, edgeBounds[1].Y);
                        }
                    }
                }
            }

            return foundCopeBounds;
        }

        ///Chops or extends the piece on both ends
        ///returns true if piece was modified, false otherwise
        internal bool ChopExtendPiece(double leftOrigin, double leftDistance, bool shiftLeftFeatures, double rightOrigin, double rightDistance, bool shiftRightFeatures, ChopExtendDirection direction)
        {
            // Negative distances chop and positive ones extend. Holes and scribes that
            // ChopExtendPosition flags for removal are collected here and removed only after all
            // loops finish. This method does not refresh the layout; SetPieceLength and
            // SetPieceWidth are called with refreshLayout false.
            var changesMade = false;
            var removeHoles = new List<HoleView>();
            var removeScribes = new List<Scribe>();

            //chop/extend much like normal profile
            if (direction == ChopExtendDirection.X)
            {
                // The new length is the web front's current length plus both distances. Example:
                // 6000 with left -100 and right 250 gives 6150.
                var pLength = GetProfileView(FaceType.WebFront).ProfileSize.X + leftDistance + rightDistance;
                // A negative length is rejected. So is a net change of zero, which also rejects
                // moving both ends by opposite amounts, such as +100 on the left and -100 on the
                // right.
                if (pLength >= 0 && (leftDistance + rightDistance != 0))
                {
                    //set the new piece length
                    SetPieceLength(pLength, false);

                    //chop/extend all profiles
                    foreach (var profView in mProfileViews)
                    {
                        profView.ChopExtend(leftOrigin, leftDistance, rightOrigin, rightDistance, direction);
                    }

                    foreach (var hole in mHoles)
                    {
                        double newPosition;
                        bool shouldRemove;
                        // Only a hole's X is passed on; its Y stays the same.
                        ChopExtendTool.ChopExtendPosition(hole.Position.X, out newPosition, out shouldRemove, leftOrigin, leftDistance, shiftLeftFeatures, rightOrigin, rightDistance, shiftRightFeatures, false);

                        if (shouldRemove)
                            removeHoles.Add(hole);
                        else
                            hole.Position = new Vector2(newPosition, hole.Position.Y);
                    }

                    foreach (var scr in mScribes)
                    {
                        // A scribe is removed or moved only by its text position, so a scribe
                        // without text is never removed here.
                        if (scr.Text != null)
                        {
                            double newPosition;
                            bool shouldRemove;
                            ChopExtendTool.ChopExtendPosition(scr.Text.Position.X, out newPosition, out shouldRemove, leftOrigin, leftDistance, shiftLeftFeatures, rightOrigin, rightDistance, shiftRightFeatures, false);

                            if (shouldRemove)
                                removeScribes.Add(scr);
                            else
                                scr.Text.Position = new Vector2(newPosition, scr.Text.Position.Y);
                        }
                        // Parts are chopped/extended even when the scribe's text has flagged it
                        // for removal.
                        foreach (var part in scr.Parts)
                        {
                            part.ChopExtend(leftOrigin, leftDistance, shiftLeftFeatures, rightOrigin, rightDistance, shiftRightFeatures, direction);
                        }
                    }

                    changesMade = true;
                }
            }
            else
            {
                // A change across the width is done only for plates. Any other direction on a
                // non-plate returns false and changes nothing.
                if (mOriginalPiece.IsAPlate())
                {
                    // Width is the web front's Y size, and it is changed the same way the length
                    // is changed above.
                    var pWidth = GetProfileView(FaceType.WebFront).ProfileSize.Y + leftDistance + rightDistance;
                    if (pWidth >= 0 && (leftDistance + rightDistance != 0))
                    {
                        //set the new piece width
                        SetPieceWidth(pWidth, false);

                        //chop/extend all profiles
                        foreach (var profView in mProfileViews)
                        {
                            profView.ChopExtend(leftOrigin, leftDistance, rightOrigin, rightDistance, direction);
                        }

                        foreach (var hole in mHoles)
                        {
                            double newPosition;
                            bool shouldRemove;
                            // Here a hole's Y moves and its X is kept.
                            ChopExtendTool.ChopExtendPosition(hole.Position.Y, out newPosition, out shouldRemove, leftOrigin, leftDistance, shiftLeftFeatures, rightOrigin, rightDistance, shiftRightFeatures, false);

                            if (shouldRemove)
                                removeHoles.Add(hole);
                            else
                                hole.Position = new Vector2(hole.Position.X, newPosition);
                        }

                        foreach (var scr in mScribes)
                        {
                            if (scr.Text != null)
                            {
                                double newPosition;
                                bool shouldRemove;
                                ChopExtendTool.ChopExtendPosition(scr.Text.Position.Y, out newPosition, out shouldRemove, leftOrigin, leftDistance, shiftLeftFeatures, rightOrigin, rightDistance, shiftRightFeatures, false);

                                if (shouldRemove)
                                    removeScribes.Add(scr);
                                else
                                    scr.Text.Position = new Vector2(scr.Text.Position.X, newPosition);
                            }
                            foreach (var part in scr.Parts)
                            {
                                part.ChopExtend(leftOrigin, leftDistance, shiftLeftFeatures, rightOrigin, rightDistance, shiftRightFeatures, direction);
                            }
                        }

                        changesMade = true;
                    }
                }
            }

            if (changesMade)
            {
                // Removing inside the foreach loops above would change the lists while they are
                // being enumerated, which List does not allow.
                mHoles.RemoveAll(item => removeHoles.Contains(item));
                mScribes.RemoveAll(item => removeScribes.Contains(item));
            }

            return changesMade;
        }

        /// <summary>
        /// Rebuilds the copes from the current geometry. Then, for each side, it takes the first
        /// parameter set that has variables and moves each variable to the other end of its range
        /// and back again. That round trip makes each variable's applied geometry match the freshly
        /// detected cope. Each change is applied within its own PrepareToEdit/ResolveEdits(false)
        /// pair; the flag is the isUserEdit argument.
        /// </summary>
        internal void ReDetectCopes()
        {
            InitializeCopes(true);
            foreach (CopeSide side in Cope.AllSides)
            {
                var sParams = mCope.GetSideParameters(side);
                if (sParams.CopeParameters.Count > 0)
                {
                    CopeParameters cParams = null;
                    foreach (CopeParameters param in sParams.CopeParameters)
                    {
                        if (param.Variables.Count > 0)
                        {
                            cParams = param;
                            break;
                        }
                    }
                    if (cParams != null)
                    {
                        foreach (CopeVariable variable in cParams.Variables.Values)
                        {
                            double varMin, varMax;
                            variable.GetMinMaxValues(out varMin, out varMax);
                            var oldVal = variable.Value;

                            //set the variable to the opposite end of its bounds, test it out, and then
                            //set the variable back to its original value to make sure new geometry matches
                            mCope.PrepareToEdit();
                            // The value is compared exactly with varMin. Any value other than
                            // varMin, including one strictly inside the range, is moved to varMin.
                            if (variable.Value == varMin)
                                variable.SetValue(varMax);
                            else
                                variable.SetValue(varMin);
                            cParams.ApplyVariablesToPiece();
                            mCope.ResolveEdits(false);

                            mCope.PrepareToEdit();
                            variable.SetValue(oldVal);
                            cParams.ApplyVariablesToPiece();
                            mCope.ResolveEdits(false);
                        }
                    }
                }
            }
            // Redraws the copes only after every side's variables have been restored.
            RefreshCopes(null);
        }

        /// <summary>
        /// Does nothing unless the piece is a plate. The section depth and the web faces' Y sizes
        /// take the new width. Example: width 300 sets the web front's ProfileSize.Y to 300 and,
        /// where FlipOrigin holds, puts its origin marker at (0, 300).
        /// </summary>
        internal void SetPieceWidth(double width, bool refreshLayout = true)
        {
            if (mOriginalPiece.IsAPlate())
            {
                mOriginalPiece.Section.Depth = width;
                foreach (var profView in mProfileViews)
                {
                    if (profView.FaceType == FaceType.WebFront ||
                        profView.FaceType == FaceType.WebRear)
                    {
                        Vector2 ps = profView.ProfileSize;
                        ps.Y = width;
                        profView.ProfileSize = ps;
                    }
                    // This runs for every view, flanges included, so their markers move to the top
                    // of their own current Y size.
                    if (FlipOrigin(profView.FaceType))
                        profView.OriginMarker = new PointF(0, (float)profView.ProfileSize.Y);
                }
                if (refreshLayout)
                    RefreshLayout();
            }
        }

        /// <summary>
        /// Only the X size of each view changes. Holes, scribes and origin markers are left where
        /// they are; ChopExtendPiece moves those itself.
        /// </summary>
        public void SetPieceLength(double length, bool refreshLayout = true)
        {
            mPieceLength = length;
            foreach (var profView in mProfileViews)
            {
                Vector2 ps = profView.ProfileSize;
                ps.X = length;
                profView.ProfileSize = ps;
            }
            if (refreshLayout)
                RefreshLayout();
        }

        #endregion DI Compliance

        #region QA Support Functions

        /// <summary>
        /// Moves every hole, scribe, split and view to its shared face without changing any
        /// position. Each view ends up with the origin marker that belonged to the face it now
        /// takes.
        /// </summary>
        internal void RotateAboutMemberAxis()
        {
            foreach (var hole in mHoles)
            {
                hole.Face = FaceTypeFunctions.GetSharedFaceType(hole.Face);
            }

            foreach (var scr in mScribes)
            {
                scr.Face = FaceTypeFunctions.GetSharedFaceType(scr.Face);
            }

            foreach (var spt in mSplits)
            {
                spt.Face = FaceTypeFunctions.GetSharedFaceType(spt.Face);
            }

            // The markers are saved before any view changes face, so the lookup below reads each
            // face's old marker. Add throws if two views have the same face type.
            var oldMarkers = new Dictionary<FaceType, PointF>();
            foreach (var pv in mProfileViews)
            {
                oldMarkers.Add(pv.FaceType, pv.OriginMarker);
            }
            foreach (var pv in mProfileViews)
            {
                pv.FaceType = FaceTypeFunctions.GetSharedFaceType(pv.FaceType);
                // pv.FaceType already holds the new face here. If no view had that face before,
                // the indexer throws.
                pv.OriginMarker = oldMarkers[pv.FaceType];
                // The bands where the other plates meet the face follow its new face type.
                pv.ConstructProfileInternalLines(mOriginalPiece.Section, mShapeType, mRootRadius);
            }

            // The layout is refreshed before copes are re-detected, so the copes are detected on
            // the new geometry.
            RefreshLayout();
            ReDetectCopes();
        }

        /// <summary>
        /// Turns the piece half a turn about an axis normal to the flanges. Web features move to
        /// the shared web face; flange features keep their face. Every position is reflected
        /// through the centre of its face.
        /// </summary>
        internal void RotateInFlangePlane()
        {
            foreach (var hole in mHoles)
            {
                // The view is taken before the face changes, so the position is reflected in the
                // original face's size.
                var v = GetProfileView(hole.Face);
                if (hole.Face == FaceType.WebFront ||
                    hole.Face == FaceType.WebRear)
                {
                    hole.Face = FaceTypeFunctions.GetSharedFaceType(hole.Face);
                }
                // Subtracting from the size reflects both coordinates at once. Example: size
                // (6000,300) and hole (1000,50) give (5000,250).
                hole.Position = v.ProfileSize - hole.Position;
                // Adding π turns the slot half a turn to match. Scribe text angles below use
                // degrees, so they add 180 instead.
                hole.SlotAngleRadians = hole.SlotAngleRadians + Math.PI;
            }

            foreach (var scr in mScribes)
            {
                var v = GetProfileView(scr.Face);
                if (scr.Face == FaceType.WebFront ||
                    scr.Face == FaceType.WebRear)
                {
                    scr.Face = FaceTypeFunctions.GetSharedFaceType(scr.Face);
                }
                if (scr.Text != null)
                {
                    scr.Text.Position = v.ProfileSize - scr.Text.Position;
                    scr.Text.Angle += 180.0;
                }
                foreach (ScribePart p in scr.Parts)
                {
                    ((Contour)p.Contour).FlipInFaceXAxis(false);
                    ((Contour)p.Contour).FlipInFaceYAxis(false);
                }
            }

            // Split points are reflected through the face centre in the same way as holes.
            foreach (var spt in Splits)
            {
                var v = GetProfileView(spt.Face);
                if (spt.Face == FaceType.WebFront ||
                    spt.Face == FaceType.WebRear)
                {
                    spt.Face = FaceTypeFunctions.GetSharedFaceType(spt.Face);
                }
                for (int i = 0; i < spt.Points.Count; i++)
                {
                    spt.Points[i].Position = v.ProfileSize - spt.Points[i].Position;
                }
            }

            // Same marker swap as in RotateAboutMemberAxis, but only the web views change face
            // here.
            var oldMarkers = new Dictionary<FaceType, PointF>();
            foreach (var pv in mProfileViews)
            {
                oldMarkers.Add(pv.FaceType, pv.OriginMarker);
            }
            foreach (var pv in mProfileViews)
            {
                // Every view's solid geometry is flipped, including views that keep their face.
                pv.FlipSolidGeometryXY();
                if (pv.FaceType == FaceType.WebFront ||
                    pv.FaceType == FaceType.WebRear)
                {
                    pv.FaceType = FaceTypeFunctions.GetSharedFaceType(pv.FaceType);
                    pv.OriginMarker = oldMarkers[pv.FaceType];
                }
                // The internal lines are rebuilt for every view, because every view's geometry has
                // been flipped.
                pv.ConstructProfileInternalLines(mOriginalPiece.Section, mShapeType, mRootRadius);
            }

            RefreshLayout();
            ReDetectCopes();
        }

        /// <summary>
        /// Mirror of RotateInFlangePlane with the roles swapped: flange features move to the shared
        /// flange face, web features keep theirs, and every position is reflected through its face
        /// centre.
        /// </summary>
        internal void RotateInWebPlane()
        {
            foreach (var hole in mHoles)
            {
                var v = GetProfileView(hole.Face);
                if (hole.Face == FaceType.BotFlange ||
                    hole.Face == FaceType.TopFlange)
                {
                    hole.Face = FaceTypeFunctions.GetSharedFaceType(hole.Face);
                }
                hole.Position = v.ProfileSize - hole.Position;
                hole.SlotAngleRadians = hole.SlotAngleRadians + Math.PI;
            }

            foreach (var scr in mScribes)
            {
                var v = GetProfileView(scr.Face);
                if (scr.Face == FaceType.BotFlange ||
                    scr.Face == FaceType.TopFlange)
                {
                    scr.Face = FaceTypeFunctions.GetSharedFaceType(scr.Face);
                }

                if (scr.Text != null)
                {
                    scr.Text.Position = v.ProfileSize - scr.Text.Position;
                    scr.Text.Angle += 180.0;
                }
                foreach (ScribePart p in scr.Parts)
                {
                    ((Contour)p.Contour).FlipInFaceXAxis(false);
                    ((Contour)p.Contour).FlipInFaceYAxis(false);
                }
            }

            foreach (var spt in Splits)
            {
                var v = GetProfileView(spt.Face);
                if (spt.Face == FaceType.BotFlange ||
                    spt.Face == FaceType.TopFlange)
                {
                    spt.Face = FaceTypeFunctions.GetSharedFaceType(spt.Face);
                }

                for (int i = 0; i < spt.Points.Count; i++)
                {
                    spt.Points[i].Position = v.ProfileSize - spt.Points[i].Position;
                }
            }

            var oldMarkers = new Dictionary<FaceType, PointF>();
            foreach (var pv in mProfileViews)
            {
                oldMarkers.Add(pv.FaceType, pv.OriginMarker);
            }
            foreach (var pv in mProfileViews)
            {
                pv.FlipSolidGeometryXY();
                // For the views the test is "not a web face", so any face type other than the two
                // web faces changes face here. The hole, scribe and split loops above test for the
                // two flange faces instead.
                if (pv.FaceType != FaceType.WebFront &&
                    pv.FaceType != FaceType.WebRear)
                {
                    pv.FaceType = FaceTypeFunctions.GetSharedFaceType(pv.FaceType);
                    pv.OriginMarker = oldMarkers[pv.FaceType];
                }
                pv.ConstructProfileInternalLines(mOriginalPiece.Section, mShapeType, mRootRadius);
            }

            RefreshLayout();
            ReDetectCopes();
        }

        /// <summary>
        /// Reflects every hole, scribe and split across the vertical centre line of its face. Y is
        /// kept and no feature changes face.
        /// </summary>
        internal void MirrorHorizontal()
        {
            foreach (var hole in mHoles)
            {
                var v = GetProfileView(hole.Face);
                // Half the size minus x plus half the size is simply size minus x. Example: length
                // 6000 and x 1000 give 5000.
                hole.Position = new Vector2((v.ProfileSize.X / 2f) - hole.Position.X + (v.ProfileSize.X / 2f), hole.Position.Y);
                // Reflecting a direction across the vertical axis turns θ into 180 - θ. Example:
                // 30° becomes 150°.
                hole.SlotAngleDegrees = 180.0 - hole.SlotAngleDegrees;
            }

            foreach (var scr in mScribes)
            {
                var v = GetProfileView(scr.Face);
                if (scr.Text != null)
                {
                    scr.Text.Position = new Vector2((v.ProfileSize.X / 2f) - scr.Text.Position.X + (v.ProfileSize.X / 2f), scr.Text.Position.Y);
                    // The text angle is turned half a turn while its Y is left unchanged.
                    scr.Text.Angle += 180.0;
                }
                foreach (ScribePart p in scr.Parts)
                {
                    ((Contour)p.Contour).FlipInFaceXAxis(false);
                    // Y is kept, as for the holes; a reflection reverses the contour, so it is flipped back.
                    ((Contour)p.Contour).FlipDirection();
                }
            }

            foreach (var spt in Splits)
            {
                var v = GetProfileView(spt.Face);
                for (int i = 0; i < spt.Points.Count; i++)
                {
                    spt.Points[i].Position = new Vector2((v.ProfileSize.X / 2f) - spt.Points[i].Position.X + (v.ProfileSize.X / 2f), spt.Points[i].Position.Y);
                }
            }

            foreach (var pv in mProfileViews)
            {
                // The solid geometry is flipped with FlipSolidGeometryY, not the XY flip used by
                // the rotations.
                pv.FlipSolidGeometryY();
            }

            RefreshLayout();
            // The copes are rebuilt with InitializeCopes, without the variable round trip that
            // ReDetectCopes does.
            InitializeCopes(true);
        }

        /// <summary>
        /// Measures the length spanned by every view's geometry, then resets each view to that
        /// length. Only start vertices are read, and a view with no edges makes Min throw.
        /// </summary>
        internal void ResetView()
        {
            // find total x extents first
            var xmin = double.MaxValue;
            // Extremes are taken across all views together, so views that end at different X widen
            // the common length.
            var xmax = double.MinValue;
            foreach (var pv in mProfileViews)
            {
                xmin = Math.Min(xmin, pv.SolidGeometry.Edges.Min(x => x.StartVertex.Position.X));
                xmax = Math.Max(xmax, pv.SolidGeometry.Edges.Max(x => x.StartVertex.Position.X));
            }

            // Example: start vertices from -50 to 5950 give a length of 6000.
            var length = xmax - xmin;

            // then reset the profile 
            foreach (var pv in mProfileViews)
            {
                pv.ResetProfile(length);
            }

            // set the new piece length
            SetPieceLength(length);
        }

        #endregion QA Support Functions

        #region Converters

        /// <summary>
        /// Says which faces have a shared counterpart for this shape. Beams and channels share only
        /// their web faces, angles share all faces, and hollow sections share none. Every shape not
        /// listed, such as joists, tees, flats and round sections, returns true for any face.
        /// </summary>
        public bool IsSharedFace(FaceType faceType)
        {
            switch (mShapeType)
            {
                case ShapeType.AsymmetricBeamSection:
                case ShapeType.ParallelFlangeChannels:
                case ShapeType.RolledSteelChannels:
                case ShapeType.UniversalBeam:
                case ShapeType.UniversalColumn:
                    return (faceType == FaceType.WebFront ||
                        faceType == FaceType.WebRear);

                case ShapeType.RightSquareAngle:
                    return true;

                case ShapeType.RectangularHollowSection:
                case ShapeType.SquareHollowSection:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Says which faces have other plates meeting them, judged by the section's DSTV shape.
        /// Example: a joist maps to UBOrUC, so WebRear gives true. Tee sections map to SHS here and
        /// get both web faces and the bottom flange. Any UNDEFINED shape gives false.
        /// </summary>
        public bool FaceHasInternalPlates(FaceType faceType)
        {
            var result = false;
            // The lookup throws for a face type outside FaceTypeToStruCamFace's five keys, before
            // the switch runs.
            var camFace = FaceTypeToStruCamFace[faceType];

            switch (StruCamShapeTypeToDSTVShapeType[mShapeType])
            {
                case Shape.UBOrUC:
                    result = (faceType == FaceType.WebFront ||
                        faceType == FaceType.WebRear);
                    break;

                case Shape.PFC:
                    result = (faceType == FaceType.WebFront);
                    break;

                case Shape.RSA:
                    result = (faceType == FaceType.WebFront ||
                        faceType == FaceType.BotFlange);
                    break;

                case Shape.RHS:
                case Shape.CHS:
                case Shape.RND:
                    break;

                case Shape.SHS:
                    result = (faceType == FaceType.WebFront ||
                        faceType == FaceType.WebRear || faceType == FaceType.BotFlange);
                    break;
            }

            return result;
        }

        /// <summary>
        /// False only for flat, circular hollow and round sections; every other shape type, Unknown
        /// included, counts as having flanges.
        /// </summary>
        public bool HasFlanges()
        {
            return (mShapeType != ShapeType.FlatSection &&
                mShapeType != ShapeType.CircularHollowSection &&
                mShapeType != ShapeType.CircularSection);
        }

        /// <summary>
        /// True by default. For the beam, hollow, tee and flat group, only the top flange and web
        /// front are false. For channels and angles, only the web rear and bottom flange are false.
        /// Circular sections and any unlisted shape are true for every face. SetPieceWidth uses the
        /// result to put the origin marker at the top edge, (0, height).
        /// </summary>
        internal bool FlipOrigin(FaceType faceType)
        {
            var flipOrigin = true;

            switch (mShapeType)
            {
                case ShapeType.UniversalBeam:
                case ShapeType.UniversalColumn:
                case ShapeType.RolledSteelJoists:
                case ShapeType.AsymmetricBeamSection:
                case ShapeType.SquareHollowSection:
                case ShapeType.RectangularHollowSection:
                case ShapeType.TeeSection:
                case ShapeType.FlatSection:
                    if (faceType == FaceType.TopFlange ||
                        faceType == FaceType.WebFront)
                    {
                        flipOrigin = false;
                    }
                    break;

                case ShapeType.RolledSteelChannels:
                case ShapeType.ParallelFlangeChannels:
                    if (faceType == FaceType.WebRear ||
                        faceType == FaceType.BotFlange)
                    {
                        flipOrigin = false;
                    }
                    break;

                case ShapeType.RightSquareAngle:
                    if (faceType == FaceType.WebRear ||
                        faceType == FaceType.BotFlange)
                    {
                        flipOrigin = false;
                    }
                    break;

                case ShapeType.CircularHollowSection:
                case ShapeType.CircularSection:
                    break;
            }

            return flipOrigin;
        }

        // a value of true will retain the original position of the holes
        // a value of false will flip the holes with the profile (Cope Layer convention)
        public bool FlipHoleVertically(FaceType faceType)
        {
            // False by default. Each shape group names the two faces that return true; joists and
            // every shape not listed return false for all faces.
            bool flip = false;

            switch (mShapeType)
            {
                case ShapeType.UniversalBeam:
                case ShapeType.UniversalColumn:
                case ShapeType.AsymmetricBeamSection:
                case ShapeType.SquareHollowSection:
                case ShapeType.RectangularHollowSection:
                case ShapeType.TeeSection:
                case ShapeType.FlatSection:
                    if (faceType == FaceType.WebFront ||
                        faceType == FaceType.BotFlange)
                    {
                        flip = true;
                    }
                    break;

                case ShapeType.RightSquareAngle:
                    if (faceType == FaceType.WebFront ||
                        faceType == FaceType.TopFlange)
                    {
                        flip = true;
                    }
                    break;

                case ShapeType.RolledSteelChannels:
                case ShapeType.ParallelFlangeChannels:
                    if (faceType == FaceType.WebRear ||
                        faceType == FaceType.TopFlange)
                    {
                        flip = true;
                    }
                    break;
            }

            return flip;
        }


        // a value of true will retain the original position of the holes
        // a value of false will flip the holes with the profile (Work Plane convention)
        public bool FlipHoleForDisplay(FaceType faceType)
        {
            // Uses the same shape groups as FlipHoleVertically but different faces. The beam group
            // turns on the web rear here instead of the web front, and channels turn on the top
            // flange and web front. Joists and unlisted shapes return false.
            bool flip = false;

            switch (mShapeType)
            {
                case ShapeType.UniversalBeam:
                case ShapeType.UniversalColumn:
                case ShapeType.AsymmetricBeamSection:
                case ShapeType.SquareHollowSection:
                case ShapeType.RectangularHollowSection:
                case ShapeType.TeeSection:
                case ShapeType.FlatSection:
                    if (faceType == FaceType.WebRear ||
                        faceType == FaceType.BotFlange)
                    {
                        flip = true;
                    }
                    break;

                case ShapeType.RightSquareAngle:
                    if (faceType == FaceType.WebFront ||
                        faceType == FaceType.TopFlange)
                    {
                        flip = true;
                    }
                    break;

                case ShapeType.RolledSteelChannels:
                case ShapeType.ParallelFlangeChannels:
                    if (faceType == FaceType.TopFlange ||
                        faceType == FaceType.WebFront)
                    {
                        flip = true;
                    }
                    break;
            }

            return flip;
        }

        //Applies the new pattern for the selected cut side and cut index.
        //Rebuilds the cut's middle edge sequence with default verticies.
        //Returns new cope uid if cope was applied, 
        //-1 if cope was unable to be applied and
        //-2 if the new pattern was not applied (same pattern)
        internal int ApplyNewPatternToSelectedCope(string newPatternId, bool isUserEdit)
        {
            // Starts at -1, so it is still -1 when nothing is selected, when the cope cannot be
            // edited, when the new pattern ID matches the current one (nothing is edited then),
            // and when applying fails.
            int returnCopeUID = -1;

            if (mCope.SelectedParameters != null)
            {
                if (mCope.Editable == false)
                {
                    // The error is shown before any edit begins, so the cope is left untouched.
                    MessageBox.Show(CamViewerStrings.CopeErrorUnableToDetermineCopeOrigin, CamViewerStrings.CopeInvalidParametersCaption,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return returnCopeUID;
                }

                var selectedSide = mCope.SelectedSide;

                if (mCope.SelectedParameters.Pattern.ID != newPatternId)
                {
                    var defaultToNone = false;
                    // By default the new pattern is placed at the selected cut's middle origin.
                    var newX = mCope.SelectedParameters.MidOrigin.X;

                    //special check for web copes purpose-placed pins
                    if (Cope.TopBotSides.Contains(selectedSide))
                    {
                        // On the top and bottom sides the X comes instead from the middle of the
                        // first profile parameter's bounds. Example: bounds from X 100 to 300 give
                        // 200.
                        Vector2[] cutBounds;
                        mCope.SelectedParameters.ProfileParameters.Values.First().GetBounds(out cutBounds, false);

                        newX = cutBounds[0].X + (cutBounds[1].X - cutBounds[0].X) * 0.5;

                        // Only these sides can fall back to removing the cut, and only when the
                        // new pattern is a none-cut pattern.
                        defaultToNone = CopeLibrary.Pattern(newPatternId).IsNoneCutPattern();
                    }

                    mCope.PrepareToEdit();

                    if (defaultToNone)
                    {
                        // This relies on another parameter set still being on the side once the
                        // selected one is removed: its middle sequence is rebuilt, and its UID
                        // becomes the result.
                        mCope.GetSideParameters(selectedSide).CopeParameters.Remove(mCope.SelectedParameters);

                        mCope.GetSideParameters(selectedSide).CopeParameters.First().RebuildMidCopeSequence(true);
                        returnCopeUID = mCope.GetSideParameters(selectedSide).CopeParameters.First().UID;
                    }
                    else
                        returnCopeUID = mCope.ApplyPatternWithDefaults(newPatternId, selectedSide, true, newX);

                    // ResolveEdits runs only once a UID has come back. Selection and refresh
                    // happen only if it also reports success, but the UID is returned either way.
                    if (returnCopeUID != -1 && mCope.ResolveEdits(isUserEdit))
                    {
                        mCope.SetSelection(mCope.SelectedSide, mCope.SelectedFace, mCope.SelectedSpan, returnCopeUID);
                        RefreshCopes(null);
                    }
                }
            }

            return returnCopeUID;
        }

        #endregion Converters

        #region Undo/Redo

        /// <summary>
        /// Restores each view's uncut outline; passing true also removes internal cuts. Copes are
        /// then detected again on the restored geometry.
        /// </summary>
        internal void RemoveAllCuts(bool removeInternalCutsAlso = false)
        {
            foreach (var piece in mProfileViews)
            {
                piece.RestoreUncutGeometry(removeInternalCutsAlso);
            }

            ReDetectCopes();
        }

        #endregion Undo/Redo
    }
}
