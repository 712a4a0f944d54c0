using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TALLENEX.Shared.Geometry;
using TALLENEX.StruCam;
using TALLENEX.Applications.Cam.Controls;
using TALLENEX.Applications.Cam.Geometry;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// Places a scribe of a fixed shape with two left clicks on one face: the first fixes a
    /// corner of a rectangle, the second the opposite corner (inside the face, both snap, and
    /// either may be typed relative to a point). The shape decides what is scribed:
    /// Rectangle the closed outline; SingleCorner an L at the first corner; DiagonalCorners L's
    /// at the two clicked corners; FourCorners L's at all four. Each L runs along the
    /// rectangle's sides for a quarter of their lengths. One shape is one scribe, each polyline
    /// one of its parts, and one undo state; the tool then waits for the next shape.
    /// </summary>
    public class ScribeShapeTool : UserTool
    {
        /// <summary>
        /// The share of a side that each leg of a corner mark covers.
        /// </summary>
        public const double CornerLegFraction = 0.25;

        #region Fields

        private ScribeShape mShape;

        private Vector2 mSnapPoint = new Vector2();
        private SnapQuery mSnapQuery = null;

        /// <summary>
        /// The first corner in drawing coordinates, or null while it is still to be placed.
        /// </summary>
        private Vector2? mFirstCorner = null;

        /// <summary>
        /// The face the shape is placed on, set by the first corner.
        /// </summary>
        private ProfileView mShapeProfile = null;

        /// <summary>
        /// The last corner placed, in drawing coordinates, for input relative to it.
        /// </summary>
        private Vector2? mLastPoint = null;

        #endregion

        #region Constructors

        public ScribeShapeTool(ScribeShape shape)
        {
            mShape = shape;
        }

        #endregion

        #region Properties

        public CamControl CamParent { get { return mParentControl; } }

        public ScribeShape Shape { get { return mShape; } }

        #endregion

        #region Public Methods

        /// <summary>
        /// The polylines that scribe a shape between two opposite corners, in the coordinates the
        /// corners are given in. Each polyline is a list of its points in order; the Rectangle's
        /// closes on its first point. The first corner's L is always first, and an L's legs start
        /// at the ends and meet at its corner. Corners that share an X or a Y give no shape.
        /// </summary>
        public static List<List<Vector2>> GetShapePolylines(ScribeShape shape, Vector2 corner1, Vector2 corner2)
        {
            List<List<Vector2>> polylines = new List<List<Vector2>>();
            if (corner1.X == corner2.X || corner1.Y == corner2.Y)
                return polylines;

            // The legs point from each corner along the sides towards the opposite corners.
            Vector2 corner3 = new Vector2(corner2.X, corner1.Y);
            Vector2 corner4 = new Vector2(corner1.X, corner2.Y);

            switch (shape)
            {
                case ScribeShape.Rectangle:
                    polylines.Add(new List<Vector2> { corner1, corner3, corner2, corner4, corner1 });
                    break;
                case ScribeShape.SingleCorner:
                    polylines.Add(GetCornerPolyline(corner1, corner3, corner4));
                    break;
                case ScribeShape.DiagonalCorners:
                    polylines.Add(GetCornerPolyline(corner1, corner3, corner4));
                    polylines.Add(GetCornerPolyline(corner2, corner4, corner3));
                    break;
                case ScribeShape.FourCorners:
                    polylines.Add(GetCornerPolyline(corner1, corner3, corner4));
                    polylines.Add(GetCornerPolyline(corner3, corner2, corner1));
                    polylines.Add(GetCornerPolyline(corner2, corner4, corner3));
                    polylines.Add(GetCornerPolyline(corner4, corner1, corner2));
                    break;
            }
            return polylines;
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
                // While a reference point is being picked the click only fixes it; the corner
                // itself comes from a typed offset.
                if (SetReferencePoint(mSnapPoint))
                {
                    return;
                }

                AddCorner(mSnapPoint);
            }
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            if (CamParent == null || CamParent.PieceView == null)
                return;

            Vector2 cursorPosition = (Vector2)CamParent.PointToDrawing(e.Location);

            mSnapQuery = new SnapQuery();
            // After the first corner, snaps run from it and stay on its face.
            if (mFirstCorner.HasValue)
                mSnapQuery.OriginalPosition = mFirstCorner.Value;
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

            // The shape follows the cursor as its second corner.
            if (mFirstCorner.HasValue)
            {
                graphics.ResetTransform();
                using (Pen pen = new Pen(Palette.Scribe, 1.0f))
                {
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    foreach (List<Vector2> polyline in GetShapePolylines(mShape, mFirstCorner.Value, mSnapPoint))
                    {
                        Point[] points = new Point[polyline.Count];
                        for (int i = 0; i < polyline.Count; i++)
                        {
                            points[i] = CamParent.DrawingPointToClient((PointF)polyline[i]);
                        }
                        graphics.DrawLines(pen, points);
                    }
                }
            }

            DrawReferenceLine(graphics, mSnapPoint);
        }

        public override void OnToolActivate()
        {
            base.OnToolActivate();
            // The key handler places corners typed in the coordinates box.
            mCoordsEditor.KeyDown += new KeyEventHandler(CoordsEditor_KeyDown);
        }

        public override void OnToolDeactivate()
        {
            base.OnToolDeactivate();
            mFirstCorner = null;
            mShapeProfile = null;
            CamParent.Invalidate();
        }

        public override void SetCoordInputMode(CoordInputMode mode)
        {
            base.SetCoordInputMode(mode);

            // Relative-to-last input has a reference only once a corner has been placed.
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
        /// An L at corner: from the point a CornerLegFraction of the way to alongX, to the corner,
        /// to the point that share of the way to alongY.
        /// </summary>
        private static List<Vector2> GetCornerPolyline(Vector2 corner, Vector2 alongX, Vector2 alongY)
        {
            return new List<Vector2>
            {
                corner + (alongX - corner) * CornerLegFraction,
                corner,
                corner + (alongY - corner) * CornerLegFraction
            };
        }

        /// <summary>
        /// Places a corner in drawing coordinates. The first must lie inside a face; the second
        /// must lie on the same face and give a rectangle with width and height, and others are
        /// ignored. The second creates the scribe.
        /// </summary>
        private void AddCorner(Vector2 point)
        {
            PieceView pieceView = CamParent.PieceView;

            if (!mFirstCorner.HasValue)
            {
                ProfileView containingProfile;
                Face2D containingFace;
                if (pieceView.GetContainingFace(point, out containingProfile, out containingFace))
                {
                    mShapeProfile = containingProfile;
                    mFirstCorner = point;
                    mLastPoint = point;
                    CamParent.Invalidate();
                }
                return;
            }

            if (pieceView.GetClosestFace(point.Y) != mShapeProfile)
            {
                return;
            }

            // Scribe contours are held in the face's own coordinates, as holes are.
            List<List<Vector2>> polylines = GetShapePolylines(mShape,
                mFirstCorner.Value - mShapeProfile.ProfileOffset,
                point - mShapeProfile.ProfileOffset);
            if (polylines.Count == 0)
            {
                return;
            }

            Scribe scribe = new Scribe(Scribe.GroupType.Default, pieceView, mShapeProfile.FaceType, null);
            foreach (List<Vector2> polyline in polylines)
            {
                ScribePart part = new ScribePart(scribe);
                for (int i = 1; i < polyline.Count; i++)
                {
                    part.Contour.AddEdge(new ContourEdge(polyline[i - 1], polyline[i]));
                }
                scribe.Parts.Add(part);
            }
            pieceView.Scribes.Add(scribe);

            mFirstCorner = null;
            mShapeProfile = null;
            mLastPoint = point;
            CamParent.OnScribeCreated();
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
                    AddCorner(mSnapPoint);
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
