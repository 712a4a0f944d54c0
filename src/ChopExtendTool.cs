/*
 * Lets the user lengthen or shorten a piece at either end along the X or Y axis by dragging
 * on-screen sliders or setting values from a side control. On activation it snapshots the piece's
 * profile geometry, holes and scribes. Every later change first restores that snapshot and then
 * asks the piece view to re-apply the current origins and extension amounts, so repeated edits
 * never stack up. Draw computes the four slider widgets' client-pixel positions; the mouse
 * handlers hit-test those positions, change one value per drag within the Get...Bounds limits, and
 * pan the view from the last fitted offset until mouse up refits it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win;

//Added to support UltraGrid
using Infragistics.Win.UltraWinGrid;

using TALLENEX.Shared;
using TALLENEX.Shared.Geometry;
using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.Applications.Cam.Controls;

using DSTV;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// Extension amounts are signed: a positive value adds material beyond an origin and a negative
    /// value removes it. Origins are measured along the unaltered piece from its start, while
    /// drawing positions on the altered piece add mExtendLeft to them.
    /// </summary>
    public class ChopExtendTool : UserTool
    {

        #region Extent chop computation util

        /// <summary>
        /// Maps one position along the axis to where it lands after the chop/extend, and reports
        /// whether it falls inside a removed span. The left extension moves everything unless
        /// shiftLeftFeatures is set; with it set, positions before leftOrigin stay put. Example:
        /// leftOrigin 100, leftDistance 50, shiftLeftFeatures true gives pos 30 -&gt; 30 and pos
        /// 200 -&gt; 250; with the flag false, pos 30 -&gt; 80.
        /// </summary>
        internal static void ChopExtendPosition(double pos, out double newPos, out bool choppedOff
            , double leftOrigin, double leftDistance, bool shiftLeftFeatures
            , double rightOrigin, double rightDistance, bool shiftRightFeatures
            , bool clampNewPos = false)
        {
            choppedOff = false;
            newPos = pos;
            // A position exactly on leftOrigin counts as right of it and moves, while the right
            // test below uses a strict greater-than, so a position exactly on rightOrigin does not
            // move.
            if (pos >= leftOrigin || !shiftLeftFeatures)
                newPos += leftDistance;
            if (pos > rightOrigin && shiftRightFeatures)
                newPos += rightDistance;

            if (shiftLeftFeatures)
            {
                // A left chop removes positions whose distance below leftOrigin is less than the
                // chop length. Example: leftOrigin 100, leftDistance -40: pos 70 gives 70 + 40 =
                // 110 > 100, so it is chopped (clamped to 60 if requested); pos 50 gives 90, so it
                // survives unchanged.
                if (leftDistance < 0.0 && pos < leftOrigin && pos + Math.Abs(leftDistance) > leftOrigin)
                {
                    choppedOff = true;
                    if (clampNewPos)
                        newPos = leftOrigin + leftDistance;
                }
            }
            if (shiftRightFeatures)
            {
                // Mirror test for a right chop. Example: rightOrigin 700, rightDistance -50: pos
                // 720 gives 670 < 700, so it is chopped; pos 760 gives 710 and survives.
                if (rightDistance < 0.0 && pos > rightOrigin && pos + rightDistance < rightOrigin)
                {
                    choppedOff = true;
                    if (clampNewPos)
                        newPos = rightOrigin + leftDistance;
                }
            }
        }

        #endregion

        #region Internal data
        /// <summary>
        /// Axis along which the piece is chopped or extended. It is reset to X on every activation.
        /// </summary>
        private ChopExtendDirection mDirection = ChopExtendDirection.X;

        /// <summary>
        /// Snapshot taken in OnMouseDown. OnMouseMove always computes new values as these plus the
        /// total drag since the press, not as per-move increments, so small mouse moves do not
        /// build up rounding error.
        /// </summary>
        private Point mMouseDownPos = new Point();
        private double mMouseDownExtendLeft = 0.0;
        private double mMouseDownExtendRight = 0.0;
        private double mMouseDownExtendLeftOrigin = 0.0;
        private double mMouseDownExtendRightOrigin = 0.0;
        private bool mLockOriginsToCentre = false;
        private bool mShiftLeftFeatures = false;
        private bool mShiftRightFeatures = false;

        /// <summary>
        /// At most one of these is set by OnMouseDown, and OnMouseUp clears them all. OnMouseMove
        /// and the drawing code read them to decide what to change and what to highlight.
        /// </summary>
        bool mMovingLeft = false;
        bool mMovingRight = false;
        bool mMovingLeftOrigin = false;
        bool mMovingRightOrigin = false;

        /// <summary>
        /// Written as a side effect of drawing the origin widgets, so they describe the last paint
        /// and not the current values.
        /// </summary>
        bool mLeftOriginIsInCopeArea = false;
        bool mRightOriginIsInCopeArea = false;

        /// <summary>
        /// Baseline recorded by RecentreAndRefitView. Draw uses the size and web-front offset to
        /// place the widgets, and OnMouseMove pans relative to the offset and left extension
        /// instead of refitting on every move.
        /// </summary>
        Vector2 mLastFitToViewSize = new Vector2();
        PointF mLastFitToViewViewOffset = new PointF();
        double mLastFitToViewExtendLeft = 0.0;
        float mLastFitToViewScale = 1.0f;
        double mLastFitToViewWebFrontYOffset = 0.0;

        /// <summary>
        /// Snapshot of the piece taken on activation, keyed by face. RestoreUnExtendedPiece looks
        /// up each current profile's face here, so these must be filled before any restore.
        /// </summary>
        Dictionary<FaceType, PointF> mUnalteredOriginMarkers = new Dictionary<FaceType, PointF>();
        Dictionary<FaceType, Vector2> mUnalteredProfileSizes = new Dictionary<FaceType, Vector2>();
        Dictionary<FaceType, Solid2D> mUnalteredSolids = new Dictionary<FaceType, Solid2D>();
        List<HoleView> mUnalteredHoles = new List<HoleView>();
        List<Scribe> mUnalteredScribes = new List<Scribe>();
        Vector2 mUnalteredSize = new Vector2();
        double mUnalteredWebFrontYOffset = 0.0;
        /// <summary>
        /// These sentinels make the in-cope test in DrawSlidingDivider false when the piece has no
        /// cope on that side.
        /// </summary>
        double mUnalteredLeftCopeMax = double.MinValue;
        double mUnalteredRightCopeMin = double.MaxValue;

        /// <summary>
        /// Current user settings: the signed extension at each end and the two origin positions on
        /// the unaltered axis.
        /// </summary>
        double mExtendLeft = 0.0;
        double mExtendRight = 0.0;
        double mExtendLeftOrigin = 0.0; 
        double mExtendRightOrigin = 0.0;

        /// <summary>
        /// Widget diameter in pixels. This starting value is only used for hit-testing before the
        /// first Draw, which recalculates it from the control size.
        /// </summary>
        int mSliderWidgetSize = 16;
        /// <summary>
        /// Client-pixel centres of the four widgets. They are filled in by Draw through out
        /// parameters and read by OnMouseDown, so before the first paint every widget sits at the
        /// origin.
        /// </summary>
        Vector2 mWidgetPosLeftOrigin = Vector2.Zero;
        Vector2 mWidgetPosRightOrigin = Vector2.Zero;
        Vector2 mWidgetPosLeft = Vector2.Zero;
        Vector2 mWidgetPosRight = Vector2.Zero;

        public enum WidgetType
        {
            LeftExtend,
            LeftOrigin,
            RightExtend,
            RightOrigin
        }

        public CamControl CamParent
        {
            get { return mParentControl; }
        }
        /// <summary>
        /// Changing the axis discards both extensions and the altered geometry, then refits and
        /// moves both origins to the centre of the new axis. ReCentreOrigins runs after the restore
        /// so it reads the new axis from the snapshot size.
        /// </summary>
        public ChopExtendDirection Direction
        {
            get { return mDirection; }
            set
            {
                mDirection = value;
                mExtendLeft = mExtendRight = 0.0;
                RestoreUnExtendedPiece();
                RecentreAndRefitView();
                ReCentreOrigins();
                Redraw();
            }
        }
        /// <summary>
        /// Locking snaps both origins to the centre and hides the origin widgets. OnMouseDown also
        /// stops them from being picked while the lock is on.
        /// </summary>
        public bool LockOriginsToCentre
        {
            get { return mLockOriginsToCentre; }
            set
            {
                mLockOriginsToCentre = value;

                if (mLockOriginsToCentre)
                    ReCentreOrigins();
                ApplyRecentreAndRefitView();
            }
        }
        /// <summary>
        /// Half the unaltered length along the current axis, e.g. 1000 along X gives 500.
        /// </summary>
        public double CentrePosOfUnalteredPiece
        {
            get { return (mDirection == ChopExtendDirection.X) ? (mUnalteredSize.X / 2.0) : (mUnalteredSize.Y / 2.0); }
        }
        public bool ShiftLeftFeatures
        {
            get { return mShiftLeftFeatures; }
            set
            {
                mShiftLeftFeatures = value;
                ApplyRecentreAndRefitView();
            }
        }
        public bool ShiftRightFeatures
        {
            get { return mShiftRightFeatures; }
            set
            {
                mShiftRightFeatures = value;
                ApplyRecentreAndRefitView();
            }
        }
        /// <summary>
        /// Every setter below rebuilds the piece from the snapshot with all current settings,
        /// refits the view and repaints. Setting several values costs one full rebuild each.
        /// </summary>
        public double ExtendLeft
        {
            get { return mExtendLeft; }
            set
            {
                mExtendLeft = value;
                ApplyRecentreAndRefitView();
            }
        }
        public double ExtendRight
        {
            get { return mExtendRight; }
            set
            {
                mExtendRight = value;
                ApplyRecentreAndRefitView();
            }
        }
        public double ExtendLeftOrigin
        {
            get { return mExtendLeftOrigin; }
            set
            {
                mExtendLeftOrigin = value;
                ApplyRecentreAndRefitView();
            }
        }
        public double ExtendRightOrigin
        {
            get { return mExtendRightOrigin; }
            set
            {
                mExtendRightOrigin = value;
                ApplyRecentreAndRefitView();
            }
        }
        /// <summary>
        /// Read-only; the values are computed while drawing the origin widgets.
        /// </summary>
        public bool LeftOriginIsInCopeArea
        {
            get { return mLeftOriginIsInCopeArea; }
        }
        public bool RightOriginIsInCopeArea
        {
            get { return mRightOriginIsInCopeArea; }
        }

        /// <summary>
        /// The side control may not be shown, in which case nothing is pushed. Otherwise it pulls
        /// the tool's current values back into its fields.
        /// </summary>
        private void RefreshValuesInControl()
        {
            ChopExtendControl control = CamParent.ChopExtendControl;
            if (control != null)
            {
                control.FetchValuesFromTool();
            }
        }
        /// <summary>
        /// Both origins collapse onto a single centre point. The control is refreshed because these
        /// fields are set directly, without going through the property setters.
        /// </summary>
        private void ReCentreOrigins()
        {
            mExtendLeftOrigin = mExtendRightOrigin = CentrePosOfUnalteredPiece;
            RefreshValuesInControl();
        }
        private void Redraw()
        {
            CamControl pvc = CamParent;
            if (pvc != null)
                pvc.Invalidate();
        }
        /// <summary>
        /// The geometry is applied before the refit so the fit sees the new piece size.
        /// </summary>
        public void ApplyRecentreAndRefitView()
        {
            ApplyChopExtendParametersToPiece();
            RecentreAndRefitView();
            Redraw();
        }

        #endregion

        #region input event overrides

        /// <summary>
        /// During a drag the view is only panned. Releasing the button does the full refit so the
        /// whole altered piece is framed again.
        /// </summary>
        public override void OnMouseUp(MouseEventArgs e)
        {
            mMovingLeft = mMovingRight = mMovingLeftOrigin = mMovingRightOrigin = false;
            RefreshValuesInControl();
            RecentreAndRefitView();
            Redraw();
        }
        /// <summary>
        /// Snapshots all four values even though only one will change, so OnMouseMove can always
        /// work from the press state.
        /// </summary>
        public override void OnMouseDown(MouseEventArgs e)
        {
            mMouseDownPos = e.Location;
            mMouseDownExtendLeft = mExtendLeft;
            mMouseDownExtendRight = mExtendRight;
            mMouseDownExtendLeftOrigin = mExtendLeftOrigin;
            mMouseDownExtendRightOrigin = mExtendRightOrigin;

            // Integer division, so a 17 px widget gives a pick radius of 8. Any distance of half +
            // 1 counts as a miss.
            double halfSliderSize = mSliderWidgetSize / 2;
            double disableSlotDistance = halfSliderSize + 1; //i.e. don't start grabbing anything unless it's within the circle

            Vector2 mouseDownPos = new Vector2(e.Location.X, e.Location.Y);

            // Each widget is a half disc, so a click only hits it on the side where the half disc
            // is drawn. When the origins are locked they are given the miss distance so they can
            // never win.
            double originLeftDistance = mLockOriginsToCentre ? disableSlotDistance : PickHalfCircle(mWidgetPosLeftOrigin, mouseDownPos, halfSliderSize, true);
            double originRightDistance = mLockOriginsToCentre ? disableSlotDistance : PickHalfCircle(mWidgetPosRightOrigin, mouseDownPos, halfSliderSize, false);
            double extendLeftDistance = PickHalfCircle(mWidgetPosLeft, mouseDownPos, halfSliderSize, false);
            double extendRightDistance = PickHalfCircle(mWidgetPosRight, mouseDownPos, halfSliderSize, true);

            // A press that is not within the pick radius of any widget starts no drag.
            if (originLeftDistance >= halfSliderSize &&
                originRightDistance >= halfSliderSize &&
                extendLeftDistance >= halfSliderSize &&
                extendRightDistance >= halfSliderSize)
                return;


            // The nearest widget wins. On ties the order of these tests decides, and the final
            // else takes the right extension widget.
            if (originLeftDistance < originRightDistance && originLeftDistance < extendLeftDistance && originLeftDistance < extendRightDistance)
                StartMovingSlider(ref mMovingLeftOrigin);
            else if (originRightDistance < extendLeftDistance && originRightDistance < extendRightDistance)
                StartMovingSlider(ref mMovingRightOrigin);
            else if (extendLeftDistance < extendRightDistance)
                StartMovingSlider(ref mMovingLeft);
            else
                StartMovingSlider(ref mMovingRight);

            // Runs the move logic straight away with a zero drag, so the picked value is clamped
            // to its bounds and the piece is re-applied at once.
            OnMouseMove(e);
        }
        /// <summary>
        /// Returns the distance from the widget centre to the mouse, or pickDistance + 1 (a
        /// guaranteed miss) when the mouse is on the wrong side of the centre along the axis. This
        /// keeps a press between two coincident widgets from reaching the half disc that faces
        /// away.
        /// </summary>
        private double PickHalfCircle(Vector2 centre, Vector2 mousePos, double pickDistance, bool rightHalf)
        {
            double disableSlotDistance = pickDistance + 1; //i.e. don't start grabbing anything unless it's within the circle
            //calculate the dist inside this func as needed so we don't step on currently-being-dragged items, or just return too early
            double distance = (centre - mousePos).Length();

            //If we're too far over the left-hand side,
            //we don't want to make it responsive for grabbing the thing on that side
            //i.e. this prevents you taking both sliders and splitting the width in half
            bool outsideBounds;
            // With rightHalf set, the mouse must be at or past the centre in the positive axis
            // direction. For example, a centre at x 200 and mouse at x 195 gives outsideBounds =
            // true.
            if (mDirection == ChopExtendDirection.X)
                outsideBounds = rightHalf ? centre.X > mousePos.X : centre.X < mousePos.X;
            else
                outsideBounds = rightHalf ? centre.Y > mousePos.Y : centre.Y < mousePos.Y;

            if (outsideBounds)
                distance = disableSlotDistance;
            return distance;
        }
        /// <summary>
        /// Converts both the press point and the current point to drawing units, so the drag
        /// distance is in piece units and does not depend on zoom.
        /// </summary>
        public override void OnMouseMove(MouseEventArgs e)
        {
            PieceView pv = (CamParent == null) ? null : CamParent.PieceView;
            if (pv != null)
            {
                // Despite its name, this is the fitted length including extensions from the last
                // refit, and it caps how far an extension can grow during one drag.
                double unalteredAxisLength = (mDirection == ChopExtendDirection.X) ? mLastFitToViewSize.X : mLastFitToViewSize.Y;
                PointF mouseDownDrawingSpace = CamParent.PointToDrawing(mMouseDownPos);
                PointF drawingTranslation = new PointF(0f, 0f);
                PointF drawingSpace = CamParent.PointToDrawing(e.Location);
                drawingTranslation.X = drawingSpace.X - mouseDownDrawingSpace.X;
                drawingTranslation.Y = drawingSpace.Y - mouseDownDrawingSpace.Y;
                double dragDistance = (mDirection == ChopExtendDirection.X) ? drawingTranslation.X : drawingTranslation.Y;
                double currentAxisLength = (mDirection == ChopExtendDirection.X) ? mUnalteredSize.X : mUnalteredSize.Y;

                double min, max;
                if (mMovingLeftOrigin)
                {
                    // The left origin stays between the left chop boundary (or zero) and the right
                    // origin, so the origins never cross.
                    mExtendLeftOrigin = mMouseDownExtendLeftOrigin + dragDistance;
                    GetExtendLeftOriginBounds(out min, out max);
                    if (mExtendLeftOrigin < min) mExtendLeftOrigin = min;
                    if (mExtendLeftOrigin > max) mExtendLeftOrigin = max;
                }
                else if (mMovingRightOrigin)
                {
                    mExtendRightOrigin = mMouseDownExtendRightOrigin + dragDistance;
                    GetExtendRightOriginBounds(out min, out max);
                    if (mExtendRightOrigin < min) mExtendRightOrigin = min;
                    if (mExtendRightOrigin > max) mExtendRightOrigin = max;
                }
                else if (mMovingLeft)
                {
                    //normally it's beyond the cope, so you know.. just extend it
                    mExtendLeft = mMouseDownExtendLeft - dragDistance;
                    // The value was computed as the press value minus the drag, so dragging left
                    // (negative) lengthens the left end. The chop is limited to the left origin
                    // and the growth to the last fitted length. Example: origin 300 and fitted
                    // length 1200 give a range of -300 to 1200.
                    GetExtendLeftBounds(out min, out max);
                    //while it's showing the raw length measurement, we should ensure it can't be
                    //pushed in so far that it splits the bar down the middle
                    max = Math.Min(max, unalteredAxisLength);
                    //and beyond, but not out into the middle part
                    if (mExtendLeft < min) mExtendLeft = min;
                    if (mExtendLeft > max) mExtendLeft = max;
                }
                else if (mMovingRight)
                {
                    //normally it's beyond the cope, so you know.. just extend it
                    mExtendRight = mMouseDownExtendRight + dragDistance;
                    // Dragging right lengthens the right end. The chop can reach back to the right
                    // origin, e.g. axis 1000 and origin 700 allow down to -300.
                    GetExtendRightBounds(out min, out max);
                    //while it's showing the raw length measurement, we should ensure it can't be
                    //pushed in so far that it splits the bar down the middle
                    max = Math.Min(max, unalteredAxisLength);
                    //and beyond, but not out into the middle part
                    if (mExtendRight < min) mExtendRight = min;
                    if (mExtendRight > max) mExtendRight = max;
                }

                // After a drag the piece is rebuilt from the snapshot with the new values. Along X
                // the shortened sections are recomputed for the new total length, and the view is
                // panned by the change in left extension since the last fit instead of refitted,
                // e.g. 50 more on the left shifts the offset X by 50.
                if (mMovingLeftOrigin || mMovingRightOrigin || mMovingLeft || mMovingRight)
                {
                    ApplyChopExtendParametersToPiece();
                    RefreshValuesInControl();
                    if (mDirection == ChopExtendDirection.X)
                    {
                        pv.CalculateShortenedSections((float)(mUnalteredSize.X + mExtendRight + mExtendLeft));
                        float pan = (float)(mExtendLeft - mLastFitToViewExtendLeft);
                        CamParent.ViewOffset = new PointF(mLastFitToViewViewOffset.X + pan, mLastFitToViewViewOffset.Y);
                    }
                    else
                    {
                        pv.RefreshLayout();
                    }
                    CamParent.Invalidate();
                }
            }
        }
        /// <summary>
        /// Lower limit is zero, or the chopped length when the left end is chopped (mExtendLeft -30
        /// gives 30), so the origin cannot sit in removed material. Upper limit is the right
        /// origin.
        /// </summary>
        public void GetExtendLeftOriginBounds(out double min, out double max)
        {
            double axisLength = (mDirection == ChopExtendDirection.X) ? mUnalteredSize.X : mUnalteredSize.Y;
            min = Math.Max(-mExtendLeft, 0.0);
            max = mExtendRightOrigin;
        }
        /// <summary>
        /// Lower limit is the left origin. Upper limit is the axis length, or less when the right
        /// end is chopped: axis 1000 with mExtendRight -20 gives 980.
        /// </summary>
        public void GetExtendRightOriginBounds(out double min, out double max)
        {
            double axisLength = (mDirection == ChopExtendDirection.X) ? mUnalteredSize.X : mUnalteredSize.Y;
            min = mExtendLeftOrigin;
            max = Math.Min(mExtendRight + axisLength, axisLength);
        }
        /// <summary>
        /// The left end can be chopped at most back to the left origin; growth is unlimited here.
        /// </summary>
        public void GetExtendLeftBounds(out double min, out double max)
        {
            min = -mExtendLeftOrigin;
            max = double.MaxValue;
        }
        /// <summary>
        /// The right end can be chopped at most back to the right origin, a distance of axis length
        /// minus origin.
        /// </summary>
        public void GetExtendRightBounds(out double min, out double max)
        {
            double axisLength = (mDirection == ChopExtendDirection.X) ? mUnalteredSize.X : mUnalteredSize.Y;
            min = -(axisLength - mExtendRightOrigin);
            max = double.MaxValue;
        }
        /// <summary>
        /// Only sets the flag and repaints so the widget shows in its highlighted colours. The
        /// value itself changes in OnMouseMove.
        /// </summary>
        private void StartMovingSlider(ref bool movingSliderFlag)
        {
            movingSliderFlag = true;
            CamParent.Invalidate();
        }

        #endregion

        #region drawing the widget

        /// <summary>
        /// Works in raw client pixels. The web-front Y offset moves the bounds to where the
        /// web-front profile is drawn, and the two corners are then converted to client space for
        /// placing widgets.
        /// </summary>
        public override void Draw(Graphics graphics)
        {
            //draw widget stuff directly to the screen
            graphics.ResetTransform();

            //Work out bounds to drag the stuff on screen
            Vector2[] boundsDrawingSpace = new Vector2[2];
            boundsDrawingSpace[0] = Vector2.Zero;
            boundsDrawingSpace[1] = mLastFitToViewSize;
            boundsDrawingSpace[0].Y += mLastFitToViewWebFrontYOffset;
            boundsDrawingSpace[1].Y += mLastFitToViewWebFrontYOffset;

            //get the corresponding points in client space
            PointF[] boundsClientSpace = new PointF[2];
            boundsClientSpace[0] = (PointF)(mParentControl.DrawingPointToClient(new PointF((float)boundsDrawingSpace[0].X, (float)boundsDrawingSpace[0].Y)));
            boundsClientSpace[1] = (PointF)(mParentControl.DrawingPointToClient(new PointF((float)boundsDrawingSpace[1].X, (float)boundsDrawingSpace[1].Y)));

            //define widget size
            mSliderWidgetSize = Math.Min(mParentControl.Height, mParentControl.Width) / 16;
            #region Draw the dividers

            // Widget size is now a sixteenth of the smaller client dimension, e.g. 480 px gives
            // 30. These bounds are fractions across the cross axis between the two client corners:
            // 0 puts the left widgets at the first corner, 1 puts the right widgets at the second.
            double leftWidgetBound = 0.0;
            double rightWidgetBound = 1.0;

            bool drawWidget = true;
            double sliderPos = 0.0;
            DrawSlidingDivider(graphics, out mWidgetPosLeft
                , WidgetType.LeftExtend, Brushes.Yellow, boundsClientSpace, mMovingLeft, sliderPos
                , drawWidget, leftWidgetBound);

            drawWidget = !mLockOriginsToCentre;
            // Drawing positions start at the new left end, so origins are offset by the left
            // extension. The left extension widget always sits at 0.
            sliderPos = mExtendLeft + mExtendLeftOrigin;
            DrawSlidingDivider(graphics, out mWidgetPosLeftOrigin
                , WidgetType.LeftOrigin, Brushes.Yellow, boundsClientSpace, mMovingLeftOrigin, sliderPos
                , drawWidget, leftWidgetBound);


            double axisLength = (mDirection == ChopExtendDirection.X) ? mUnalteredSize.X : mUnalteredSize.Y;

            drawWidget = true;
            // The right extension widget sits at the far end of the altered piece: left extension
            // + unaltered length + right extension.
            sliderPos = mExtendLeft + mExtendRight + axisLength;
            DrawSlidingDivider(graphics, out mWidgetPosRight
                , WidgetType.RightExtend, Brushes.Yellow, boundsClientSpace, mMovingRight, sliderPos
                , drawWidget, rightWidgetBound);

            drawWidget = !mLockOriginsToCentre;
            sliderPos = mExtendLeft + mExtendRightOrigin;
            DrawSlidingDivider(graphics, out mWidgetPosRightOrigin
                , WidgetType.RightOrigin, Brushes.Yellow, boundsClientSpace, mMovingRightOrigin, sliderPos
                , drawWidget, rightWidgetBound);

            //we let the origin sliders overextend beyond these bounds for two reasons
            //(i) so we know where the origins are relative to them, so we'll know what scribes/holes etc.. we'll be modifying on choosing different directions
            //and (ii) so that we can still see the widgets when sliding from the middle to the opposite side entirely
            DrawDashedLineBetweenSliderWidgets(graphics, mExtendLeft, mExtendLeftOrigin, 0.0, boundsClientSpace, leftWidgetBound);
            // Each call draws a coloured bar as long as the extension, starting at the origin
            // widget, with dashed rails from that widget to the matching end of the piece.
            DrawDashedLineBetweenSliderWidgets(graphics, mExtendRight, mExtendRightOrigin+ExtendLeft, mExtendLeft + mExtendRight + axisLength, boundsClientSpace, rightWidgetBound);
            #endregion
        }
        /// <summary>
        /// The bar is green for a positive extension and crimson for zero or a chop. It is drawn
        /// half a widget wide and offset a quarter widget towards the outside edge. The dashed
        /// rails run half a widget either side of the widget row.
        /// </summary>
        private void DrawDashedLineBetweenSliderWidgets(Graphics graphics, double extendDistance, double extendOrigin, double extendEnd, PointF[] widgetClientSpace, double widgetPlacingOnBounds)
        {
            int outlineWidth = mSliderWidgetSize / 2;
            Pen extendLine = new Pen((extendDistance > 0.0) ? Color.Green : Color.Crimson, outlineWidth);
            Pen blackDash = new Pen(Color.Black, 1);
            Pen yellowDash = new Pen(Color.Yellow, 2);
            blackDash.DashPattern = new float[] { 5, 1, 1, 1 };

            // For the left side the three points are origin, origin + extension, and the left end
            // at 0. For the right side they are the right origin widget, that point plus the
            // extension, and the far end.
            double originAlong = extendOrigin;
            double extendAlong = extendOrigin + extendDistance;
            double restAlong = extendEnd;
            // Left-side widgets use bound 0 and right-side widgets use bound 1, so this flag also
            // decides which end the rails run to.
            bool drawAbove = (widgetPlacingOnBounds <= 0.0);

            Point[] line = new Point[3];
            if (mDirection == ChopExtendDirection.X)
            {
                line[0] = mParentControl.DrawingPointToClient(new PointF((float)originAlong, 0));
                line[1] = mParentControl.DrawingPointToClient(new PointF((float)extendAlong, 0));
                line[2] = mParentControl.DrawingPointToClient(new PointF((float)restAlong, 0));
                // Only the axis coordinate comes from the drawing conversion. The cross coordinate
                // comes from the widget row, so the bar and rails line up with the widgets.
                line[2].Y = line[1].Y = (int)(widgetClientSpace[0].Y + (widgetClientSpace[1].Y - widgetClientSpace[0].Y) * widgetPlacingOnBounds);

                line[0].Y = line[1].Y;

                // Offsets are applied and then undone, so the later rail offsets start from the
                // widget row again.
                if (drawAbove)
                { line[0].Y -= (mSliderWidgetSize / 4); line[1].Y -= (mSliderWidgetSize / 4); }
                else 
                { line[0].Y += (mSliderWidgetSize / 4); line[1].Y += (mSliderWidgetSize / 4); }
                graphics.DrawLine(extendLine, line[0], line[1]);
                if (drawAbove)
                { line[0].Y += (mSliderWidgetSize / 4); line[1].Y += (mSliderWidgetSize / 4); }
                else 
                { line[0].Y -= (mSliderWidgetSize / 4); line[1].Y -= (mSliderWidgetSize / 4); }

                line[0].Y -= (mSliderWidgetSize / 2);
                line[1].Y -= (mSliderWidgetSize / 2);
                line[2].Y -= (mSliderWidgetSize / 2);
                // Above-side rails run from the shifted origin point to the piece start, and the
                // other side runs from the origin widget to the piece end. A 2 px yellow line is
                // laid 2 px inward from each black dash.
                if (drawAbove)
                {
                    graphics.DrawLine(blackDash, line[1], line[2]);
                    line[1].Y += 2; line[2].Y += 2;
                    graphics.DrawLine(yellowDash, line[1], line[2]);
                    line[1].Y -= 2; line[2].Y -= 2;
                }
                else
                {
                    graphics.DrawLine(blackDash, line[0], line[2]);
                    line[0].Y += 2; line[2].Y += 2;
                    graphics.DrawLine(yellowDash, line[0], line[2]);
                    line[0].Y -= 2; line[2].Y -= 2;
                }

                // Moving down by a full widget size puts the second rail half a widget below the
                // row. Its yellow line is shifted upward, again towards the widget.
                line[0].Y += mSliderWidgetSize;
                line[1].Y += mSliderWidgetSize;
                line[2].Y += mSliderWidgetSize;
                if (drawAbove)
                {
                    graphics.DrawLine(blackDash, line[1], line[2]);
                    line[1].Y -= 2; line[2].Y -= 2;
                    graphics.DrawLine(yellowDash, line[1], line[2]);
                }
                else
                {
                    graphics.DrawLine(blackDash, line[0], line[2]);
                    line[0].Y -= 2; line[2].Y -= 2;
                    graphics.DrawLine(yellowDash, line[0], line[2]);
                }
            }
            else
            {
                // Same layout with the axes swapped for the Y direction.
                line[0] = mParentControl.DrawingPointToClient(new PointF(0, (float)originAlong));
                line[1] = mParentControl.DrawingPointToClient(new PointF(0, (float)extendAlong));
                line[2] = mParentControl.DrawingPointToClient(new PointF(0, (float)restAlong));
                line[2].X = line[1].X = (int)(widgetClientSpace[0].X + (widgetClientSpace[1].X - widgetClientSpace[0].X) * widgetPlacingOnBounds);

                line[0].X = line[1].X;
                if (drawAbove)
                { line[0].X -= (mSliderWidgetSize / 4); line[1].X -= (mSliderWidgetSize / 4); }
                else
                { line[0].X += (mSliderWidgetSize / 4); line[1].X += (mSliderWidgetSize / 4); }
                graphics.DrawLine(extendLine, line[0], line[1]);
                if (drawAbove)
                { line[0].X += (mSliderWidgetSize / 4); line[1].X += (mSliderWidgetSize / 4); }
                else
                { line[0].X -= (mSliderWidgetSize / 4); line[1].X -= (mSliderWidgetSize / 4); }

                line[0].X -= (mSliderWidgetSize / 2);
                line[1].X -= (mSliderWidgetSize / 2);
                line[2].X -= (mSliderWidgetSize / 2);
                if (drawAbove)
                {
                    graphics.DrawLine(blackDash, line[1], line[2]);
                    line[1].X += 2; line[2].X += 2;
                    graphics.DrawLine(yellowDash, line[1], line[2]);
                    line[1].X -= 2; line[2].X -= 2;
                }
                else
                {
                    graphics.DrawLine(blackDash, line[0], line[2]);
                    line[0].X += 2; line[2].X += 2;
                    graphics.DrawLine(yellowDash, line[0], line[2]);
                    line[0].X -= 2; line[2].X -= 2;
                }
                line[0].X += mSliderWidgetSize;
                line[1].X += mSliderWidgetSize;
                line[2].X += mSliderWidgetSize;

                if (drawAbove)
                {
                    graphics.DrawLine(blackDash, line[1], line[2]);
                    line[1].X -= 2; line[2].X -= 2;
                    graphics.DrawLine(yellowDash, line[1], line[2]);
                }
                else
                {
                    graphics.DrawLine(blackDash, line[0], line[2]);
                    line[0].X -= 2; line[2].X -= 2;
                    graphics.DrawLine(yellowDash, line[0], line[2]);
                }
            }
        }
        /// <summary>
        /// Returns the widget centre through setWidgetPos for later hit-testing. For origin widgets
        /// it also draws a dashed divider across the whole client area at the slider position.
        /// </summary>
        private void DrawSlidingDivider(Graphics graphics, out Vector2 setWidgetPos, WidgetType widgetType, Brush fillColor,
            PointF[] widgetClientSpace, bool isMoving, double sliderPos, bool drawWidget, double widgetPlacingOnBounds)
        {
            //State widget position
            Point widgetScreenPos;
            Point a, b;

            bool drawAbove = (widgetPlacingOnBounds <= 0.0);

            if (mDirection == ChopExtendDirection.X)
            {
                widgetScreenPos = mParentControl.DrawingPointToClient(new PointF((float)sliderPos, 0));
                // Along the axis the centre follows the slider position; across it the centre is
                // interpolated between the bound corners, e.g. 0 gives the first corner.
                setWidgetPos = new Vector2(widgetScreenPos.X, (int)(widgetClientSpace[0].Y + (widgetClientSpace[1].Y - widgetClientSpace[0].Y) * widgetPlacingOnBounds));
                b = new Point((int)setWidgetPos.X, (int)setWidgetPos.Y);
                a = b;
                a.Y = 0;
                b.Y = mParentControl.Height;
            }
            else
            {
                widgetScreenPos = mParentControl.DrawingPointToClient(new PointF(0, (float)sliderPos));
                setWidgetPos = new Vector2((int)(widgetClientSpace[0].X + (widgetClientSpace[1].X - widgetClientSpace[0].X) * widgetPlacingOnBounds), widgetScreenPos.Y);
                b = new Point((int)setWidgetPos.X, (int)setWidgetPos.Y);
                a = b;
                a.X = 0;
                b.X = mParentControl.Width;
            }
            //Draw divider

            bool leftOriginIsInCopeArea = false;
            if (widgetType == WidgetType.LeftOrigin)
            {
                // Subtracting mExtendLeft converts back to unaltered coordinates before comparing
                // with the cope limits. Example: left cope ending at 80 and origin at 50 gives
                // true, and the divider is drawn red.
                mLeftOriginIsInCopeArea = leftOriginIsInCopeArea = ((sliderPos - mExtendLeft < mUnalteredLeftCopeMax) || (sliderPos - mExtendLeft > mUnalteredRightCopeMin));
            }
            else if (widgetType == WidgetType.RightOrigin)
            {
                mRightOriginIsInCopeArea = leftOriginIsInCopeArea = ((sliderPos - mExtendLeft < mUnalteredLeftCopeMax) || (sliderPos - mExtendLeft > mUnalteredRightCopeMin));
            }

            Color notHighlitOutline = isMoving ? (Color.Blue) : (Color.Black);
            Color outlineOutOfBounds = Color.Red;
            // The red in-cope colour takes priority over the blue used while dragging.
            Pen blackDash = new Pen(leftOriginIsInCopeArea ? outlineOutOfBounds : notHighlitOutline, 1);
            blackDash.DashPattern = new float[] { 5, 1, 1, 1 };
            if (widgetType == WidgetType.LeftOrigin || widgetType == WidgetType.RightOrigin)
            {
                graphics.DrawLine(blackDash, a, b);
            }

            //Draw widget
            if (drawWidget)
                DrawSliderWidget(graphics, widgetType, isMoving, setWidgetPos, fillColor );
        }
        /// <summary>
        /// Draws a half disc of radius half the widget size, with an arrow for extension widgets or
        /// a smaller black half disc for origin widgets. The side that each half disc faces matches
        /// the side PickHalfCircle accepts.
        /// </summary>
        private void DrawSliderWidget(Graphics graphics, WidgetType widgetType, bool isMoving, Vector2 pos, Brush fillColor)
        {
            Point posP = new Point((int)pos.X, (int)pos.Y);
            Pen outline = new Pen((isMoving) ? (Color.Blue) : (Color.Black), 1);

            double startingAngle;
            // Along X, angle 0 sweeps sin over 0 to pi, so x is never negative and the half disc
            // faces right; angle pi faces left. Along Y, 1.5 pi faces down and 0.5 pi faces up on
            // screen.
            if (mDirection == ChopExtendDirection.X)
            {
                if (widgetType == WidgetType.RightExtend || widgetType == WidgetType.LeftOrigin)
                    startingAngle = 0.0;
                else startingAngle = Math.PI;
            }
            else
            {
                if (widgetType == WidgetType.RightExtend || widgetType == WidgetType.LeftOrigin)
                    startingAngle = Math.PI * 1.5;
                else startingAngle = Math.PI * 0.5;
            }

            int outlineResolution = 16;
            double outlineWidth = mSliderWidgetSize / 2;
            Point[] latestPoints = new Point[outlineResolution];

            for (int i = 0; i < outlineResolution; ++i)
            {
                // Sixteen points at steps of pi/15 cover exactly a half turn from the start angle.
                // Truncating to int can shift points by up to a pixel.
                double outlineX = Math.Sin(i * (Math.PI / (outlineResolution - 1)) + startingAngle);
                double outlineY = Math.Cos(i * (Math.PI / (outlineResolution - 1)) + startingAngle);
                latestPoints[i] = new Point((int)(pos.X + outlineX * outlineWidth), (int)(pos.Y + outlineY * outlineWidth));
            }
            graphics.FillPolygon((isMoving) ? Brushes.AliceBlue : fillColor, latestPoints, System.Drawing.Drawing2D.FillMode.Alternate);
            graphics.DrawPolygon(outline, latestPoints);

            Brush arrowColor = (isMoving) ? (Brushes.Blue) : (Brushes.Black);
            // The arrow length is half the widget size, and its sign sets the direction: positive
            // points left (or up), negative points right (or down).
            if (widgetType == WidgetType.LeftExtend)
                DrawWidgetArrow(graphics, outline, arrowColor, mDirection, posP, mSliderWidgetSize / 2);
            else if (widgetType == WidgetType.RightExtend)
                DrawWidgetArrow(graphics, outline, arrowColor, mDirection, posP, -mSliderWidgetSize / 2);
            else if (widgetType == WidgetType.LeftOrigin || widgetType == WidgetType.RightOrigin)
            {
                latestPoints = new Point[outlineResolution];
                // The inner marker uses an eighth of the widget size, e.g. 3 px for a 30 px widget
                // after integer division.
                outlineWidth = mSliderWidgetSize / 8;
                for (int i = 0; i < outlineResolution; ++i)
                {
                    double outlineX = Math.Sin(i * (Math.PI / (outlineResolution - 1)) + startingAngle);
                    double outlineY = Math.Cos(i * (Math.PI / (outlineResolution - 1)) + startingAngle);
                    latestPoints[i] = new Point((int)(pos.X + outlineX * outlineWidth), (int)(pos.Y + outlineY * outlineWidth));
                }
                graphics.FillPolygon(Brushes.Black, latestPoints, System.Drawing.Drawing2D.FillMode.Alternate);

            }
        }
        /// <summary>
        /// Draws a shaft from startPoint to a point size pixels back along the axis, with a filled
        /// triangular head whose tip is at that point. A negative size flips both the shaft and the
        /// head.
        /// </summary>
        private void DrawWidgetArrow(Graphics graphics, Pen pen, Brush brush, ChopExtendDirection direction, Point startPoint, int size)
        {
            System.Drawing.Drawing2D.GraphicsPath gp 
                = new System.Drawing.Drawing2D.GraphicsPath();
            Point end;
            if (direction == ChopExtendDirection.X)
            {
                
                // Integer division sets the head proportions: size 15 gives a head 7 px long and 5
                // px to each side of the shaft. For size -15 these become -7 and -5, so the head
                // opens the other way.
                end = new Point(startPoint.X - size, startPoint.Y);
                int arrowWidth = size / 2;
                int arrowHeight = size / 3;

                Point arrowLeft = end;
                Point arrowTop = new Point(arrowLeft.X + arrowWidth, arrowLeft.Y - arrowHeight);
                Point arrowBottom = new Point(arrowLeft.X + arrowWidth, arrowLeft.Y + arrowHeight);
                Point arrowTail = new Point(arrowLeft.X, arrowLeft.Y);


                gp.StartFigure();
                gp.AddLine(arrowLeft, arrowTop);
                gp.AddLine(arrowTop, arrowBottom);
                gp.AddLine(arrowBottom, arrowTail);
                gp.CloseFigure();
                
            }
            else
            {
                // In the Y direction a positive size points up, because screen Y grows downwards.
                end = new Point(startPoint.X, startPoint.Y - size);
                int arrowTailDistance = size / 3;
                int arrowHeight = size / 2;

                Point arrowTail = end;
                Point arrowLeft = new Point(arrowTail.X - arrowTailDistance, arrowTail.Y + arrowHeight);
                Point arrowRight = new Point(arrowTail.X + arrowTailDistance, arrowTail.Y + arrowHeight);
                Point arrowPoint = new Point(arrowTail.X, arrowTail.Y);

                gp.StartFigure();
                gp.AddLine(arrowTail, arrowLeft);
                gp.AddLine(arrowLeft, arrowRight);
                gp.AddLine(arrowRight, arrowPoint);
                gp.CloseFigure();

            }

            graphics.FillPath(brush, gp);
            graphics.DrawLine(pen, startPoint, end);
        }

        #endregion

        #region Chop/extend/alter piece and return to pre-extension settings

        /// <summary>
        /// Always rebuilds from the snapshot before the chop/extend, so each call applies the
        /// settings once to the original piece and never on top of an earlier result.
        /// </summary>
        void ApplyChopExtendParametersToPiece()
        {
            PieceView pv = (CamParent == null) ? null : CamParent.PieceView;
            if (pv != null)
            {
                RestoreUnExtendedPiece();
                pv.ChopExtendPiece(mExtendLeftOrigin, mExtendLeft, mShiftLeftFeatures
                    , mExtendRightOrigin, mExtendRight, mShiftRightFeatures
                    , mDirection);

                
            }
        }
        /// <summary>
        /// Must run before any restore, because RestoreUnExtendedPiece indexes the dictionaries by
        /// each profile's face.
        /// </summary>
        void CloneUnalteredDataFromPiece()
        {
            PieceView pv = (CamParent == null) ? null : CamParent.PieceView;
            if (pv != null)
            {
                //clone all crazy data we need to restore from
                mUnalteredSize = pv.GetProfileView(FaceType.WebFront).ProfileSize;
                mUnalteredWebFrontYOffset = pv.GetProfileView(FaceType.WebFront).ProfileOffset.Y;

                // Reset to the no-cope sentinels first, so a piece with no cope on a side does not
                // keep limits from an earlier activation.
                mUnalteredLeftCopeMax = double.MinValue;
                mUnalteredRightCopeMin = double.MaxValue;
                Vector2 temp, private_temp;
                // For the left cope the second out value supplies the maximum X; for the right
                // cope the first out value supplies the minimum X.
                if (pv.GetCopeBounds(CopeSide.Left, Cope.AllFaces, out temp, out private_temp))
                    mUnalteredLeftCopeMax = private_temp.X;
                if (pv.GetCopeBounds(CopeSide.Right, Cope.AllFaces, out private_temp, out temp))
                    mUnalteredRightCopeMin = private_temp.X;

                // Cleared before refilling because Dictionary.Add throws on a key that already
                // exists.
                mUnalteredOriginMarkers.Clear();
                mUnalteredProfileSizes.Clear();
                mUnalteredSolids.Clear();
                foreach (ProfileView prof in pv.ProfileViews)
                {
                    FaceType faceType = prof.FaceType;
                    mUnalteredOriginMarkers.Add(faceType, prof.OriginMarker);
                    mUnalteredProfileSizes.Add(faceType, prof.ProfileSize);
                    // Solids, holes and scribes are cloned so later edits to the piece cannot
                    // change the snapshot.
                    mUnalteredSolids.Add(faceType, prof.SolidGeometry.Clone());
                }
                mUnalteredHoles.Clear();
                foreach (HoleView hole in pv.Holes)
                    mUnalteredHoles.Add(hole.Clone());

                mUnalteredScribes.Clear();
                foreach (Scribe scribe in pv.Scribes)
                    mUnalteredScribes.Add(scribe.Clone());
            }
        }
        /// <summary>
        /// Puts the piece back to its activation state. Each item is cloned again so the snapshot
        /// is never handed to the piece and can be restored any number of times.
        /// </summary>
        public void RestoreUnExtendedPiece()
        {
            PieceView pv = (CamParent == null) ? null : CamParent.PieceView;
            if (pv != null)
            {
                // The length is restored from the X size of the snapshot.
                pv.SetPieceLength(mUnalteredSize.X, false);
                foreach (ProfileView prof in pv.ProfileViews)
                {
                    FaceType faceType = prof.FaceType;
                    // Throws KeyNotFoundException if a profile's face was not in the piece at
                    // snapshot time.
                    prof.SolidGeometry = mUnalteredSolids[faceType].Clone();
                    prof.ProfileSize = mUnalteredProfileSizes[faceType];
                    prof.OriginMarker = mUnalteredOriginMarkers[faceType];
                }
                pv.Holes.Clear();
                foreach (HoleView hole in mUnalteredHoles)
                    pv.Holes.Add(hole.Clone());
                pv.Scribes.Clear();
                foreach (Scribe scribe in mUnalteredScribes)
                    pv.Scribes.Add(scribe.Clone());
            }
        }

        #endregion

        #region tool activation/deactivation

        /// <summary>
        /// Snapshots the piece and then resets every setting, so a new activation never carries
        /// over values from an earlier one. The origins start at the centre of the X length.
        /// </summary>
        public override void OnToolActivate()
        {
            base.OnToolActivate();

            PieceView pv = (CamParent == null) ? null : CamParent.PieceView;
            if (pv != null)
            {
                CloneUnalteredDataFromPiece();

                mLockOriginsToCentre = false;
                mShiftLeftFeatures = false;
                mShiftRightFeatures = false;

                mDirection = ChopExtendDirection.X;
                mExtendRight = 0.0;
                mExtendLeft = 0.0;
                mExtendLeftOrigin = mExtendRightOrigin = mUnalteredSize.X / 2.0;

                CamParent.SetStatusText(CamViewerStrings.ShortenExtendPrompt);               
                CamParent.ShowChopExtendControl();

                // Shortened-section display is turned off while the tool is active, and
                // deactivation turns it back on.
                pv.DisableShortenedSections = true;

                RecentreAndRefitView();
            }
        }
        /// <summary>
        /// Frames the altered piece and records the baseline that OnMouseMove pans from and Draw
        /// places widgets against. Call it after the geometry is applied so the stored web-front
        /// offset matches what is drawn.
        /// </summary>
        public void RecentreAndRefitView()
        {
            PieceView pv = (CamParent == null) ? null : CamParent.PieceView;
            if (pv != null)
            {
                // Only the chosen axis grows, e.g. 1000 x 300 with +50 left and -20 right along X
                // gives 1030 x 300.
                mLastFitToViewSize = mUnalteredSize;
                if (mDirection == ChopExtendDirection.X)
                {
                    mLastFitToViewSize.X += mExtendLeft + mExtendRight;
                    pv.UpdateDesiredSectionLength((float)(mUnalteredSize.X + mExtendLeft + mExtendRight));
                }
                else
                {
                    mLastFitToViewSize.Y += mExtendLeft + mExtendRight;
                }
                // Along Y the layout is refreshed after the fit; along X the desired section
                // length was updated before it.
                CamParent.FitView();
                if(mDirection == ChopExtendDirection.Y)
                    pv.RefreshLayout();
                // Recorded after the fit so the baseline matches the framed view.
                mLastFitToViewViewOffset = CamParent.ViewOffset;
                mLastFitToViewScale = CamParent.ViewScale;
                mLastFitToViewWebFrontYOffset = pv.GetProfileView(FaceType.WebFront).ProfileOffset.Y;
                mLastFitToViewExtendLeft = mExtendLeft;
            }
        }
        /// <summary>
        /// The piece keeps its current chopped or extended state; nothing here restores the
        /// snapshot.
        /// </summary>
        public override void OnToolDeactivate()
        {
            base.OnToolDeactivate();

            CamParent.DeselectEverything();
            CamParent.CloseChopExtendControl();

            CamControl pvc = CamParent;
            if (pvc != null)
            {
                PieceView pv = CamParent.PieceView;
                if (pv != null)
                {
                    pv.DisableShortenedSections = false;
                    // Copes are detected again because the piece ends may have moved or been cut.
                    pv.ReDetectCopes();
                }
                // Walks three parents up to the container, then updates its properties panel and
                // asks its form to refresh the section length. Each step is skipped when the cast
                // gives null.
                CamContainerControl pcc = pvc.Parent.Parent.Parent as CamContainerControl;
                if (pcc != null)
                {
                    if (pcc.CamPropertiesControl != null)
                        pcc.CamPropertiesControl.UpdateSelectedObject();
                    TALLENEX.Applications.Cam.Forms.CamForm fParent = pcc.ParentForm as TALLENEX.Applications.Cam.Forms.CamForm;
                    if (fParent != null)
                    {
                        fParent.RefreshDesiredSectionLengthAndRefreshView();
                    }
                }
                // Invalidates the 2D view and flags the solids for regeneration from the altered
                // piece.
                pvc.Invalidate2DAndFlagSolidsForRegeneration();
            }
        }

        #endregion

    }
}
