using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TALLENEX.Shared.Geometry;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// Drags the selected holes and scribes with the mouse. A left press starts the drag (when
    /// nothing is selected it first picks the feature under the cursor), moving previews the
    /// move from the snapped press point to the snapped cursor, and the release puts the features
    /// down and saves one undo state. The tool stays active for the next drag; Escape during a
    /// drag puts the features back.
    /// </summary>
    public class MoveTool : UserTool
    {
        #region Fields

        private bool mDragging = false;
        private Vector2 mDragStart;
        private Vector2 mSnapPoint;
        private SnapQuery mSnapQuery;
        private List<Pair<ISelectable, Vector2>> mSelectedPositions = new List<Pair<ISelectable, Vector2>>();

        #endregion

        #region Constructors

        public MoveTool()
        {
        }

        #endregion

        #region Properties

        public Controls.CamControl CamParent { get { return mParentControl; } }

        #endregion

        #region Overriden Methods

        public override Cursor GetCursor()
        {
            return Cursors.SizeAll;
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || mDragging)
                return;

            Controls.CamControl parent = CamParent;
            if (parent == null || parent.PieceView == null)
                return;

            // With nothing selected, a press on a feature picks it, so one feature can be dragged
            // without selecting it first.
            if (!parent.PieceView.GetSelectedFeatures().Any())
            {
                parent.Pick(new Rectangle(e.Location, Size.Empty),
                    Controls.View2DControl.PickType.Point,
                    Controls.View2DControl.SelectionModifier.Replace);
            }

            List<ISelectable> selection = parent.PieceView.GetSelectedFeatures().Where(x => x.IsMovable).ToList();
            if (selection.Count == 0)
                return;

            int partialSelected;
            int fullSelected;
            int notSelected;
            List<HoleView> holesPartiallySelectedInGroup;
            parent.PieceView.GetSelectedHolesIdentifyingPartialGroupSelection(out partialSelected, out fullSelected, out notSelected, out holesPartiallySelectedInGroup);
            // As with the relative move, moving only some holes of a group splits it, so the
            // user must confirm; on confirm the holes of those groups leave them, and on cancel
            // nothing is dragged.
            if (partialSelected != 0)
            {
                if (MessageBox.Show(
                    CamViewerStrings.MoveToolUnGroupHolesCaption,
                    CamViewerStrings.WarningCaption,
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Warning) == DialogResult.Cancel)
                {
                    return;
                }
                foreach (HoleView hole in holesPartiallySelectedInGroup)
                    hole.Group = null;
            }

            // Start positions are kept so every preview is applied from them, never added onto
            // the last preview, and a cancel can put them back.
            mSelectedPositions.Clear();
            foreach (ISelectable selectable in selection)
            {
                mSelectedPositions.Add(new Pair<ISelectable, Vector2>(selectable, selectable.Position));
            }

            mDragStart = SnapMousePosition(e.Location, null);
            mSnapPoint = mDragStart;
            mDragging = true;
            parent.Invalidate();
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            Controls.CamControl parent = CamParent;
            if (parent == null || parent.PieceView == null)
                return;

            if (mDragging)
            {
                // The press point is the origin of the snap, so axis snaps run from it, and the
                // dragged features are left out of the snap targets.
                mSnapPoint = SnapMousePosition(e.Location, mDragStart);
                parent.MoveSelected(mSelectedPositions, mSnapPoint - mDragStart, true);
            }
            else
            {
                mSnapPoint = SnapMousePosition(e.Location, null);
                parent.Invalidate();
            }
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || !mDragging)
                return;

            mDragging = false;
            Vector2 offset = mSnapPoint - mDragStart;
            // A press and release in one place moves nothing, so it saves no undo state; any
            // real move is applied for good, which saves one.
            if (offset != Vector2.Zero)
            {
                CamParent.MoveSelected(mSelectedPositions, offset, false);
            }
            mSelectedPositions.Clear();
            CamParent.Invalidate();
        }

        public override bool AllowViewChange()
        {
            // The preview is measured from the press point, so the view must stay put during a
            // drag.
            return !mDragging;
        }

        public override void Draw(Graphics graphics)
        {
            if (mSnapQuery != null && mSnapQuery.SnapPosition != null)
            {
                CamParent.DrawSnapQueryResult(graphics, mSnapQuery);
            }
        }

        /// <summary>
        /// A tool change during a drag puts the features back. Escape in the view is one: it
        /// falls back to the previous or the selection tool (CamControl_KeyDown).
        /// </summary>
        public override void OnToolDeactivate()
        {
            CancelDrag();
            base.OnToolDeactivate();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Snaps the mouse position, measured from origin when one is given. With no snap hit the
        /// raw position is used, so the drag still follows the cursor.
        /// </summary>
        private Vector2 SnapMousePosition(Point location, Vector2? origin)
        {
            Vector2 mousePos = (Vector2)mParentControl.PointToDrawing(location);

            mSnapQuery = new SnapQuery();
            mSnapQuery.OriginalPosition = origin;
            mSnapQuery.MousePosition = mousePos;
            if (CamParent.PieceView.SnapsManager.DoSnapQuery(mSnapQuery, origin.HasValue))
            {
                return mSnapQuery.SnapPosition.Value;
            }
            return mousePos;
        }

        /// <summary>
        /// Returns every dragged feature to where the drag found it. The restore is a preview
        /// move, so it saves no undo state.
        /// </summary>
        private void CancelDrag()
        {
            if (mDragging)
            {
                mDragging = false;
                CamParent.MoveSelected(mSelectedPositions, Vector2.Zero, true);
                mSelectedPositions.Clear();
            }
        }

        #endregion
    }
}
