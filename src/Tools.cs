/*
 * Provides the base for interactive mouse tools on a CAM drawing control, plus two concrete tools:
 * a two-click zoom-to-window tool and a drag-to-zoom tool. The base class also runs relative
 * coordinate entry. A reference point is either clicked directly or taken as the intersection of
 * the two edges nearest to two clicks. A floating text box then shows, and lets the user edit, the
 * "dx,dy" offset from that point. ParentControl must be set before OnToolActivate creates the
 * editor, which SetCoordInputMode, SetReferencePoint and UpdateEditorControl all use until
 * OnToolDeactivate disposes it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Imports;
using System.Drawing;
using System.Drawing.Imaging;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using TALLENEX.Shared.Controls;
using System.Linq;
using Infragistics.Win;
using TALLENEX.StruCam;
using TALLENEX.Shared.Utility;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// Subclasses override the virtual mouse, paint and activation hooks, and share the
    /// coordinate-entry state held in the protected fields below.
    /// </summary>
    public class UserTool
    {
        /// <summary>
        /// Lines whose determinant magnitude is at or below this value are treated as parallel, so
        /// no intersection is returned.
        /// </summary>
        const double IntersectionTolerance = 1e-12;

        protected Cam.Controls.CamControl mParentControl = null;

        protected TALLENEX.Shared.Controls.ACUltraTextBox mCoordsEditor = null;

        protected CoordInputMode mCoordInputMode = CoordInputMode.None;
        /// <summary>
        /// Last snap position written into the editor; null forces the next UpdateEditorControl
        /// call to refresh the text and position.
        /// </summary>
        protected Vector2? mCurrentCoords = null;
        /// <summary>
        /// Reference point in drawing coordinates; in line-intersection mode the profile offset is
        /// added back before it is stored here.
        /// </summary>
        protected Vector2? mReferencePoint = null;
        /// <summary>
        /// Edges picked in line-intersection mode, held in the profile-local coordinates that
        /// GetEdges yields.
        /// </summary>
        protected Pair<Vector2, Vector2>? mReferenceLine1 = null;
        protected Pair<Vector2, Vector2>? mReferenceLine2 = null;

        /// <summary>
        /// Face view chosen from the reference click's Y; GetEdges, the profile offset and the
        /// bounds check all read it, so it must be set before any edge lookup.
        /// </summary>
        protected ProfileView mProfileView = null;
        /// <summary>
        /// When true, Y offsets are negated both when shown and when parsed, so displayed Y has the
        /// opposite sign to drawing Y.
        /// </summary>
        protected bool mFlipVertically = true;

        /// <summary>
        /// Lazily yields candidate reference segments from three sources: the edges of every loop
        /// of every face in the solid geometry, two lines for each internal plate, and the scribe
        /// contour edges. Requires mProfileView to be set.
        /// </summary>
        private IEnumerable<Pair<Vector2, Vector2>> GetEdges()
        {
            foreach (TALLENEX.Applications.Cam.Geometry.Face2D sgFace in mProfileView.SolidGeometry.Faces)
            {
                foreach (TALLENEX.Applications.Cam.Geometry.Loop2D sgLoop in sgFace.Loops)
                {
                    foreach (TALLENEX.Applications.Cam.Geometry.Edge2D sgEdge in sgLoop.Edges)
                    {
                        yield return new Pair<Vector2, Vector2>(sgEdge.StartVertex.Position, sgEdge.EndVertex.Position);
                    }
                }
            }

            // Each internal plate adds two horizontal lines spanning the full profile width, from
            // X=0 to ProfileSize.X, at its two positions.
            foreach (InternalPlateDef ip in mProfileView.InternalPlates)
            {
                yield return new Pair<Vector2, Vector2>(
                    new Vector2(0, ip.Positions.First),
                    new Vector2(mProfileView.ProfileSize.X, ip.Positions.First));
                yield return new Pair<Vector2, Vector2>(
                    new Vector2(0, ip.Positions.Second),
                    new Vector2(mProfileView.ProfileSize.X, ip.Positions.Second));
            }

            // Only scribes on the same face as the current profile view contribute edges.
            foreach (Scribe scr in mParentControl.PieceView.Scribes.Where(x => x.Face == mProfileView.FaceType))
            {
                foreach (ScribePart sp in scr.Parts)
                {
                    for (int i = 0; i < ((TALLENEX.StruCam.Contour)sp.Contour).Edges.Count; ++i)
                    {
                        Vector2 first = ((TALLENEX.StruCam.Contour)sp.Contour).Edges[i].Start;
                        Vector2 second = ((TALLENEX.StruCam.Contour)sp.Contour).Edges[i].End;
                        yield return new Pair<Vector2, Vector2>(
                            first, second);
                    }

                }
            }
        }

        /// <summary>
        /// Projects the position onto each segment using the parameter ((position - start) % delta)
        /// / |delta|², clamped to [0,1] so the nearest point stays on the segment. It keeps the
        /// segment with the smallest squared distance, keeps the earlier edge on ties, and returns
        /// null when there are no edges.
        /// </summary>
        private Pair<Vector2, Vector2>? GetNearestEdge(Vector2 position)
        {
            Pair<Vector2, Vector2>? result = null;
            double minLengthSquared = double.MaxValue;
            foreach (Pair<Vector2, Vector2> edge in GetEdges())
            {
                Vector2 start = edge.First;
                Vector2 end = edge.Second;
                Vector2 delta = end - start;

                double val = (position - start) % delta;
                val /= delta.LengthSquared();
                val = MathHelper.Clamp(val, 0, 1);

                Vector2 p = start + delta * val;
                Vector2 diff = position - p;
                if (diff.LengthSquared() < minLengthSquared)
                {
                    result = edge;
                    minLengthSquared = diff.LengthSquared();
                }
            }
            return result;
        }

        /// <summary>
        /// Intersects the infinite lines through p1-p2 and p3-p4 using the determinant formula, so
        /// the point may lie outside both segments. Example: (0,0)-(2,2) and (0,2)-(2,0) give denom
        /// -8, tmpx -8 and tmpy -8, so the result is (1,1).
        /// </summary>
        private Vector2? GetLineLineIntersectionPoint(
            Vector2 p1,
            Vector2 p2,
            Vector2 p3,
            Vector2 p4)
        {
            Vector2? result = null;
            double denom = (p1.X - p2.X) * (p3.Y - p4.Y) - (p1.Y - p2.Y) * (p3.X - p4.X);
            if (Math.Abs(denom) > IntersectionTolerance)
            {
                double tmpx = (p1.X * p2.Y - p1.Y * p2.X) * (p3.X - p4.X) - (p1.X - p2.X) * (p3.X * p4.Y - p3.Y * p4.X);
                double tmpy = (p1.X * p2.Y - p1.Y * p2.X) * (p3.Y - p4.Y) - (p1.Y - p2.Y) * (p3.X * p4.Y - p3.Y * p4.X);
                result = new Vector2(tmpx / denom, tmpy / denom);
            }
            return result;
        }

        public UserTool()
        {
        }

        /// <summary>
        /// The cursor is loaded as an embedded resource resolved against the runtime type, so a
        /// subclass finds names relative to its own type.
        /// </summary>
        protected Cursor LoadCursor(string cursorName)
        {
            return new Cursor(this.GetType(), cursorName);
        }

        /// <summary>
        /// GetKeyState sets the high bit, making the value negative, while the key is down.
        /// </summary>
        protected static bool ShiftDown
        {
            get
            {
                return User32_DLL.GetKeyState(User32_DLL.VK_SHIFT) < 0;
            }
        }

        /// <summary>
        /// Draws the rectangle outline with an XOR pen, so drawing the same rectangle twice erases
        /// it. Five points close the outline by repeating the first corner.
        /// </summary>
        protected void DrawXORRectangle(Point p1, Point p2)
        {
            Graphics graphics = mParentControl.CreateGraphics();
            IntPtr intPtr = graphics.GetHdc();
            Gdi32_DLL.BinaryRasterOperation old = Gdi32_DLL.SetROP2(intPtr,
                Gdi32_DLL.BinaryRasterOperation.R2_XORPEN);

            Gdi32_DLL.POINT[] pts = new Gdi32_DLL.POINT[5];
            pts[0] = new Gdi32_DLL.POINT { x = p1.X, y = p1.Y };
            pts[1] = new Gdi32_DLL.POINT { x = p2.X, y = p1.Y };
            pts[2] = new Gdi32_DLL.POINT { x = p2.X, y = p2.Y };
            pts[3] = new Gdi32_DLL.POINT { x = p1.X, y = p2.Y };
            pts[4] = pts[0];
            Gdi32_DLL.Polyline(intPtr, pts, pts.Length);

            // Restores the previous raster operation before the device context is released.
            old = Gdi32_DLL.SetROP2(intPtr, old);
            graphics.ReleaseHdc(intPtr);
            graphics.Flush();
            graphics.Dispose();
        }

        /// <summary>
        /// The editor is parented to the control but stays hidden until a reference point is
        /// chosen.
        /// </summary>
        protected void CreateControls()
        {
            mCoordsEditor = new ACUltraTextBox();
            mCoordsEditor.Parent = mParentControl;
            mCoordsEditor.Visible = false;
        }

        /// <summary>
        /// Writes the offset from the reference point as "dx,dy" in the control's length units. It
        /// sizes the box to the measured text plus 10 pixels and places it beside the midpoint of
        /// the on-screen reference line, pushed out along the perpendicular.
        /// </summary>
        protected void UpdateEditorControl(Vector2 snapPos)
        {
            if (mCoordsEditor != null && mCoordsEditor.Visible && mReferencePoint != null)
            {
                // A null mCurrentCoords never equals snapPos, so the first call after a reset
                // always proceeds.
                if (mCurrentCoords == snapPos)
                {
                    return;
                }
                mCurrentCoords = new Vector2(snapPos);

                Vector2 dist = snapPos - mReferencePoint.Value;
                Length dx = (Length)dist.X;
                Length dy = (Length)(mFlipVertically ? -dist.Y : dist.Y);
                string text = dx.ToString(mParentControl) +
                    "," + dy.ToString(mParentControl);
                SizeF dim = default(SizeF);
                using (Graphics graphics = mCoordsEditor.CreateGraphics())
                {
                    dim = graphics.MeasureString(text, mCoordsEditor.Font);
                }
                mCoordsEditor.Width = (int)(dim.Width + 10);

                Point p1 = mParentControl.DrawingPointToClient((PointF)mReferencePoint.Value);
                Point p2 = mParentControl.DrawingPointToClient((PointF)snapPos);
                Vector2 norm = new Vector2(p1.X - p2.X, p1.Y - p2.Y);
                Vector2 centre = new Vector2((p1.X + p2.X) / 2.0, (p1.Y + p2.Y) / 2.0);
                Vector2 offset;
                // If both points map to the same pixel, Normalize fails and the box is pushed
                // along the negative Y axis instead.
                if (norm.Normalize())
                {
                    offset = new Vector2(-norm.Y, norm.X);
                }
                else
                {
                    offset = -Vector2.YAxis;
                }

                // Adds the editor's extent along the perpendicular to a 10-pixel gap. Example: a
                // horizontal line gives offset (0,-1); with height 20 this is 20/2+10 = 20, so the
                // box sits 20 pixels above the midpoint.
                double halfLen = Math.Abs(mCoordsEditor.Width *
                                       offset.X) +
                                       Math.Abs(mCoordsEditor.Height *
                                       offset.Y);
                offset *= halfLen / 2 + 10;
                centre += offset;

                mCoordsEditor.Left = (int)centre.X - mCoordsEditor.Width / 2;
                mCoordsEditor.Top = (int)centre.Y - mCoordsEditor.Height / 2;

                mCoordsEditor.Text = text;
                // Selecting all text and focusing lets the next typed characters replace the shown
                // offset.
                mCoordsEditor.SelectAll();
                mCoordsEditor.Focus();
            }
        }

        protected void DrawReferenceLine(Graphics graphics,
                                       Vector2 snapPos)
        {
            if (mCoordsEditor != null && mCoordsEditor.Visible && mReferencePoint != null)
            {
                // The transform is reset because both ends are converted to client pixels.
                graphics.ResetTransform();
                Point refp = mParentControl.DrawingPointToClient((PointF)mReferencePoint.Value);
                Point p2 = mParentControl.DrawingPointToClient((PointF)snapPos);
                graphics.DrawLine(Pens.Gray, refp, p2);
            }
        }

        /// <summary>
        /// Advances the reference-selection state for the current mode. It returns true when the
        /// click was consumed, and false after resetting the mode so the caller handles the click
        /// normally.
        /// </summary>
        protected bool SetReferencePoint(Vector2 referencePoint)
        {
            switch (mCoordInputMode)
            {
                case CoordInputMode.RelativeLast:
                case CoordInputMode.RelativeSnap:
                    if (mReferencePoint == null)
                    {
                        mReferencePoint = referencePoint;
                        // The face whose Y is closest to the click decides which profile view, and
                        // so which offset, applies.
                        mProfileView = mParentControl.PieceView.GetClosestFace(referencePoint.Y);
                        mFlipVertically = true;
                        mParentControl.SetStatusText(CamViewerStrings.EnterRelativeCoordinatesPrompt);
                        mCoordsEditor.Visible = true;
                        mCurrentCoords = null;
                        UpdateEditorControl(referencePoint);
                        return true;
                    }
                    else
                    {
                        SetCoordInputMode(CoordInputMode.None);
                        return false;
                    }
                case CoordInputMode.RelativeLint:
                    if (mReferenceLine1 == null)
                    {
                        mProfileView = mParentControl.PieceView.GetClosestFace(referencePoint.Y);
                        mFlipVertically = true;
                        // The click is shifted into profile-local coordinates before it is matched
                        // against edges.
                        mReferenceLine1 = GetNearestEdge(referencePoint - mProfileView.ProfileOffset);
                        mParentControl.SetStatusText(CamViewerStrings.SelectReferenceLine2);
                        return true;
                    }
                    else if (mReferenceLine2 == null)
                    {
                        mReferenceLine2 = GetNearestEdge(referencePoint - mProfileView.ProfileOffset);
                        Vector2? intersect = GetLineLineIntersectionPoint(
                            mReferenceLine1.Value.First, mReferenceLine1.Value.Second,
                            mReferenceLine2.Value.First, mReferenceLine2.Value.Second);
                        // Allows intersections up to 10 units outside the profile; for a 200×100
                        // profile, points from (-10,-10) to (210,110) are accepted.
                        RectangleF rect = new RectangleF(new PointF(0, 0), new SizeF((float)mProfileView.ProfileSize.X, (float)mProfileView.ProfileSize.Y));
                        rect.Inflate(10, 10);

                        if (intersect == null || !rect.Contains((PointF)intersect.Value))
                        {
                            MessageBox.Show(mParentControl, CamViewerStrings.NoLineIntersectionPoint,
                                CamViewerStrings.InformationCaption,
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            SetCoordInputMode(CoordInputMode.None);
                            // Returns true even on failure, because the click was used for the
                            // second line pick.
                            return true;
                        }

                        mReferencePoint = intersect.Value + mProfileView.ProfileOffset;
                        mParentControl.SetStatusText(CamViewerStrings.EnterRelativeCoordinatesPrompt);
                        mCoordsEditor.Visible = true;
                        mCurrentCoords = null;
                        UpdateEditorControl(mReferencePoint.Value);
                        return true;
                    }
                    else
                    {
                        SetCoordInputMode(CoordInputMode.None);
                        return false;
                    }
                default:
                    return false;
            }
        }

        /// <summary>
        /// Parses text in the same "dx,dy" form that UpdateEditorControl writes. Exactly one comma
        /// is required, so "1,2,3" fails. Both parts must parse with the control's units; Y is
        /// negated when flipped. On failure inputPos stays default and the method returns false.
        /// </summary>
        protected bool AcceptTextEdit(out Vector2 inputPos)
        {
            inputPos = default(TALLENEX.Shared.Geometry.Vector2);
            string[] textvals = mCoordsEditor.Text.Split(new char[] { ',' });
            if (textvals.Length == 2)
            {
                Length x;
                Length y;
                if (Length.TryParse(textvals[0].Trim(),
                    mParentControl, out x) &&
                    Length.TryParse(textvals[1].Trim(),
                    mParentControl, out y))
                {
                    inputPos = new Vector2((double)x, mFlipVertically ?
                                            -y.Millimeters :
                                            y.Millimeters);
                    return true;
                }
            }
            return false;
        }

        public virtual Cursor GetCursor()
        {
            return null;
        }

        public virtual void OnMouseDown(MouseEventArgs e)
        {
        }

        public virtual void OnMouseUp(MouseEventArgs e)
        {
        }

        public virtual void OnMouseMove(MouseEventArgs e)
        {
        }


        public virtual void OnParentPaint()
        {
        }

        public virtual bool AllowViewChange()
        {
            return true;
        }

        /// <summary>
        /// Each activation creates a new editor, which OnToolDeactivate disposes.
        /// </summary>
        public virtual void OnToolActivate()
        {
            mParentControl.Cursor = GetCursor();
            CreateControls();
        }

        public virtual void OnToolDeactivate()
        {
            // Nulling the editor makes a repeated deactivate a no-op for the editor.
            if (mCoordsEditor != null)
            {
                mCoordsEditor.Dispose();
                mCoordsEditor = null;
            }
            mParentControl.SetStatusText(string.Empty);
        }

        public virtual void Draw(Graphics graphics)
        {
        }

        /// <summary>
        /// Clears every reference pick and the face view whatever the new mode is, then prompts for
        /// the first pick. Requires the editor to exist.
        /// </summary>
        public virtual void SetCoordInputMode(CoordInputMode mode)
        {
            mCoordInputMode = mode;
            mReferencePoint = null;
            mReferenceLine1 = null;
            mReferenceLine2 = null;
            mProfileView = null;
            mFlipVertically = true;
            if (mode == CoordInputMode.None)
            {
                mParentControl.SetStatusText(string.Empty);
            }
            else if (mode == CoordInputMode.RelativeLast ||
                     mode == CoordInputMode.RelativeSnap)
            {
                mParentControl.SetStatusText(CamViewerStrings.SelectReferencePoint);
            }
            else if (mode == CoordInputMode.RelativeLint)
            {
                mParentControl.SetStatusText(CamViewerStrings.SelectReferenceLine1);
            }
            // Focus moves to the parent before the editor is hidden, so it does not keep the
            // keyboard focus.
            mCoordsEditor.Parent.Focus();
            mCoordsEditor.Visible = false;
        }


        public virtual bool HaveLastPoint()
        {
            return false;
        }

        /// <summary>
        /// Gets or sets the parent control.
        /// </summary>
        internal TALLENEX.Applications.Cam.Controls.CamControl ParentControl
        {
            get { return mParentControl; }
            set { mParentControl = value; }
        }
    }

    /// <summary>
    /// Two left clicks give opposite corners of a zoom window. Between them a rubber-band rectangle
    /// follows the mouse, and the second click zooms and returns to the previous tool.
    /// </summary>
    public class WindowInTool : UserTool
    {
        int mNumMouseDown = 0;
        Point mFirstMouseDown;
        Point mPrevMousePos;
        public WindowInTool()
        {
        }

        public override Cursor GetCursor()
        {
            // A dark cursor is used on light backgrounds (brightness above 0.5), and a light one
            // otherwise.
            if (mParentControl.BackColor.GetBrightness() > 0.5f)
                return LoadCursor("Cursors.WindowInBlack.cur");
            else
                return LoadCursor("Cursors.WindowIn.cur");
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ++mNumMouseDown;
                if (mNumMouseDown == 1)
                {
                    mFirstMouseDown = e.Location;
                    mPrevMousePos = mFirstMouseDown;
                }
                else
                {
                    mParentControl.WindowIn(mFirstMouseDown, e.Location);
                    mNumMouseDown = 0;
                    mParentControl.RestorePreviousTool();
                }
            }
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            if (mNumMouseDown > 0)
            {
                // Redrawing the previous rectangle with XOR erases it before the new one is drawn.
                DrawXORRectangle(mFirstMouseDown, mPrevMousePos);
                DrawXORRectangle(mFirstMouseDown, e.Location);
            }
            // Updated on every move, so after the first click the rubber band starts from the
            // click position.
            mPrevMousePos = e.Location;
        }
    }

    /// <summary>
    /// Dragging with the left button and Shift up zooms about the control centre by the vertical
    /// movement as a fraction of control height.
    /// </summary>
    public class ZoomTool : UserTool
    {
        Point mLastMouseLocation;

        public ZoomTool()
        {
        }

        public override bool AllowViewChange()
        {
            return true;
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            Point tempZoomDelta = new Point(e.Location.X - mLastMouseLocation.X,
                e.Location.Y - mLastMouseLocation.Y);
            if (e.Button == MouseButtons.Left &&
                !ShiftDown)
            {
                // Example: moving 25 pixels down on a 500-pixel-high control passes 0.05 to Zoom.
                float x = (float)tempZoomDelta.Y / (float)mParentControl.Height;
                mParentControl.Zoom(x, mParentControl.Centre);
            }
            // Updated on every move, even without a button held, so each zoom step uses only the
            // movement since the previous event.
            mLastMouseLocation = e.Location;
        }
    }
}
