using System.Drawing;
using System.Windows.Forms;
using TALLENEX.Shared.Geometry;
using TALLENEX.StruCam;
using TALLENEX.Applications.Cam.Controls;
using TALLENEX.Applications.Cam.Geometry;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// Draws a scribe as a polyline on one face. The first left click, inside a face, fixes the
    /// start; each later click on that face adds a straight edge from the last point, the first
    /// one creating the scribe. Points snap like the other tools and may be typed relative to the
    /// last point, a snap point or a line intersection. StartNewScribe (context menu) ends the
    /// polyline, so the next click starts another scribe. Every created scribe and every added
    /// point is one undo state.
    /// </summary>
    public class ScribeLineTool : UserTool
    {
        #region Fields

        private Vector2 mSnapPoint = new Vector2();
        private SnapQuery mSnapQuery = null;

        /// <summary>
        /// The last point of the polyline in drawing coordinates, or null before its first click.
        /// </summary>
        private Vector2? mLastPoint = null;

        /// <summary>
        /// The face the polyline is drawn on, set by its first click.
        /// </summary>
        private ProfileView mScribeProfile = null;

        private Scribe mScribe = null;
        private ScribePart mScribePart = null;

        #endregion

        #region Constructors

        public ScribeLineTool()
        {
        }

        #endregion

        #region Properties

        public CamControl CamParent { get { return mParentControl; } }

        #endregion

        #region Public Methods

        /// <summary>
        /// Ends the polyline being drawn; the next click starts a new scribe. The scribe drawn so
        /// far stays as it is.
        /// </summary>
        public void StartNewScribe()
        {
            mLastPoint = null;
            mScribeProfile = null;
            mScribe = null;
            mScribePart = null;
            SetCoordInputMode(CoordInputMode.None);
            CamParent.Invalidate();
        }

        #endregion

        #region Overriden Methods

        public override Cursor GetCursor()
        {
            return Cursors.Cross;
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            if (CamParent == null || CamParent.PieceView == null)
                return;

            if (e.Button == MouseButtons.Left)
            {
                // While a reference point is being picked the click only fixes it; the point
                // itself comes from a typed offset.
                if (SetReferencePoint(mSnapPoint))
                {
                    return;
                }

                AddPoint(mSnapPoint);
            }
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            if (CamParent == null || CamParent.PieceView == null)
                return;

            Vector2 cursorPosition = (Vector2)CamParent.PointToDrawing(e.Location);

            mSnapQuery = new SnapQuery();
            // Once the polyline has a point, snaps run from it and stay on its face.
            if (mLastPoint.HasValue)
                mSnapQuery.OriginalPosition = mLastPoint.Value;
            mSnapQuery.MousePosition = cursorPosition;

            if (CamParent.PieceView.SnapsManager.DoSnapQuery(mSnapQuery, false))
            {
                mSnapPoint = mSnapQuery.SnapPosition.Value;
            }
            else
            {
                mSnapPoint = cursorPosition;
            }

            CamParent.Invalidate();
            UpdateEditorControl(mSnapPoint);
        }

        public override void Draw(Graphics graphics)
        {
            if (mSnapQuery != null && mSnapQuery.SnapPosition.HasValue)
            {
                CamParent.DrawSnapQueryResult(graphics, mSnapQuery);
            }

            // The next edge follows the cursor from the last point.
            if (mLastPoint.HasValue)
            {
                graphics.ResetTransform();
                using (Pen pen = new Pen(Palette.Scribe, 1.0f))
                {
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    graphics.DrawLine(pen,
                        CamParent.DrawingPointToClient((PointF)mLastPoint.Value),
                        CamParent.DrawingPointToClient((PointF)mSnapPoint));
                }
            }

            DrawReferenceLine(graphics, mSnapPoint);
        }

        public override void OnToolActivate()
        {
            base.OnToolActivate();
            // The key handler places points typed in the coordinates box.
            mCoordsEditor.KeyDown += new KeyEventHandler(CoordsEditor_KeyDown);
        }

        public override void OnToolDeactivate()
        {
            base.OnToolDeactivate();
            mLastPoint = null;
            mScribeProfile = null;
            mScribe = null;
            mScribePart = null;
            CamParent.Invalidate();
        }

        public override void SetCoordInputMode(CoordInputMode mode)
        {
            base.SetCoordInputMode(mode);

            // Relative-to-last input has a reference only once the polyline has a point.
            if (mode == CoordInputMode.RelativeLast && mLastPoint.HasValue)
            {
                SetReferencePoint(mLastPoint.Value);
            }
        }

        public override bool HaveLastPoint()
        {
            return mLastPoint.HasValue;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Adds a point in drawing coordinates to the polyline. The first point must lie inside a
        /// face; later points must lie on the same face and differ from the last point, and
        /// others are ignored. The second point creates the scribe, later ones extend it.
        /// </summary>
        private void AddPoint(Vector2 point)
        {
            PieceView pieceView = CamParent.PieceView;

            // Undo, redo and deletion put copies of the scribes back, so a scribe that is no
            // longer on the piece cannot be extended; the click then starts a new polyline.
            if (mScribe != null && !pieceView.Scribes.Contains(mScribe))
            {
                mLastPoint = null;
                mScribeProfile = null;
                mScribe = null;
                mScribePart = null;
            }

            if (!mLastPoint.HasValue)
            {
                ProfileView containingProfile;
                Face2D containingFace;
                if (pieceView.GetContainingFace(point, out containingProfile, out containingFace))
                {
                    mScribeProfile = containingProfile;
                    mLastPoint = point;
                    CamParent.Invalidate();
                }
                return;
            }

            if (pieceView.GetClosestFace(point.Y) != mScribeProfile || point == mLastPoint.Value)
            {
                return;
            }

            // Scribe contours are held in the face's own coordinates, as holes are.
            Vector2 start = mLastPoint.Value - mScribeProfile.ProfileOffset;
            Vector2 end = point - mScribeProfile.ProfileOffset;

            if (mScribe == null)
            {
                mScribe = new Scribe(Scribe.GroupType.Default, pieceView, mScribeProfile.FaceType, null);
                mScribePart = new ScribePart(mScribe);
                mScribePart.Contour.AddEdge(new ContourEdge(start, end));
                mScribe.Parts.Add(mScribePart);
                pieceView.Scribes.Add(mScribe);
                mLastPoint = point;
                CamParent.OnScribeCreated();
            }
            else
            {
                mScribePart.Contour.AddEdge(new ContourEdge(start, end));
                mLastPoint = point;
                CamParent.OnScribePointAdded();
            }
        }

        private void CoordsEditor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                Vector2 enteredVector;
                if (AcceptTextEdit(out enteredVector))
                {
                    // Typed coordinates are relative to the reference point, which is set while
                    // the box is shown.
                    mSnapPoint = mReferencePoint.Value + enteredVector;
                    SetCoordInputMode(CoordInputMode.None);
                    AddPoint(mSnapPoint);
                }
            }
            else if (e.KeyCode == Keys.Escape)
            {
                SetCoordInputMode(CoordInputMode.None);
            }
        }

        #endregion
    }
}
