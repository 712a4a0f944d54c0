/*
 * Moves the selected features by the offset between a reference point and a destination point. The
 * first left click handles partially selected hole groups, sets the reference point and records
 * each selected feature with its position. Mouse moves snap the cursor and, once the reference
 * point is set, call MoveSelected as a preview with the current offset. A second click, or Enter
 * with typed coordinates, applies the move, refreshes the layout and switches to a new
 * SelectionTool; Escape calls MoveSelected with a zero offset before switching.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Graphics3D;
using TALLENEX.Shared.Utility;

namespace TALLENEX.Applications.Cam
{
    public class MoveRelativeTool : UserTool
    {
        private enum ToolState { SelectingFirstPoint, SelectingSecondPoint }
        private ToolState mToolState = ToolState.SelectingFirstPoint;

        private Vector2 mSnapPoint;
        private SnapQuery mSnapQuery;
        /// <summary>
        /// Every preview, the final move and the cancel pass this list to MoveSelected, so it holds
        /// the features and positions captured at the last click.
        /// </summary>
        private List<Pair<ISelectable, Vector2>> mSelectedPositions = new List<Pair<ISelectable, Vector2>>();

        public MoveRelativeTool()
        {

        }

        public Controls.CamControl CamParent { get { return mParentControl; } }

        public override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                Controls.CamControl parent = CamParent;
                if (parent.PieceView == null)
                    return;

                if (mToolState == ToolState.SelectingFirstPoint)
                {
                    int partialSelected;
                    int fullSelected;
                    int notSelected;
                    List<HoleView> holesPartiallySelectedInGroup;
                    List<HoleView> selectedHoles = parent.PieceView.
                        GetSelectedHolesIdentifyingPartialGroupSelection(out partialSelected, out fullSelected, out notSelected, out holesPartiallySelectedInGroup);
                    // A nonzero partialSelected needs the user's confirmation. Cancel abandons the
                    // tool; otherwise every hole in holesPartiallySelectedInGroup has its Group
                    // cleared before the reference point is set.
                    if (partialSelected != 0)
                    {
                        if (System.Windows.Forms.MessageBox.Show(
                            CamViewerStrings.MoveToolUnGroupHolesCaption,
                            CamViewerStrings.WarningCaption,
                            System.Windows.Forms.MessageBoxButtons.OKCancel,
                            System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Cancel)
                        {
                            RestorePreviousTool();
                            return;
                        }
                        foreach (var hole in holesPartiallySelectedInGroup)
                            hole.Group = null;
                    }

                    SetReferencePoint(mSnapPoint);
                    mToolState = ToolState.SelectingSecondPoint;
                }
                else
                {
                    // The move is applied for good (not as a preview), so it is one undo step.
                    DoMove(mSnapPoint - mReferencePoint.Value);
                }

                // Runs after both clicks. After the second click DoMove has already switched to
                // the selection tool by this point.
                mSelectedPositions.Clear();
                foreach (ISelectable selectable in parent.PieceView.GetSelectedFeatures())
                {
                    mSelectedPositions.Add(new Pair<ISelectable, Vector2>(selectable, selectable.Position));
                }
            }
        }

        public override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            Vector2 mousePos = (Vector2)mParentControl.PointToDrawing(e.Location);

            mSnapQuery = new SnapQuery();

            if (mToolState == ToolState.SelectingSecondPoint)
            {
                mSnapQuery.OriginalPosition = mReferencePoint.Value;
            }
            mSnapQuery.MousePosition = mousePos;
            // The second argument tells the snaps manager whether a reference point is already
            // set. When no snap is found, the raw mouse position is used.
            if (CamParent.PieceView.SnapsManager.DoSnapQuery(mSnapQuery,
                mToolState == ToolState.SelectingSecondPoint))
            {
                mSnapPoint = mSnapQuery.SnapPosition.Value;
            }
            else
            {
                mSnapPoint = mousePos;
            }

            // During the second stage MoveSelected is called with its last argument true, giving
            // the preview; in the first stage only a repaint is requested.
            if (mToolState == ToolState.SelectingSecondPoint)
            {
                Vector2 moveVector = mSnapPoint - mReferencePoint.Value;
                CamParent.MoveSelected(mSelectedPositions, moveVector, true);
            }
            else
            {
                mParentControl.Invalidate();
            }

            // Keeps the coordinate editor in step with the current snap point.
            UpdateEditorControl(mSnapPoint);
        }

        public override void Draw(System.Drawing.Graphics graphics)
        {
            if (mSnapQuery != null && mSnapQuery.SnapPosition != null)
            {
                CamParent.DrawSnapQueryResult(graphics, mSnapQuery);
            }

            DrawReferenceLine(graphics, mSnapPoint);
        }

        public override void OnToolActivate()
        {
            base.OnToolActivate();
            // Enter and Escape typed in the coordinate editor reach CoordsEditor_KeyDown.
            mCoordsEditor.KeyDown += CoordsEditor_KeyDown;

            SetCoordInputMode(CoordInputMode.RelativeSnap);
        }

        private void CancelMove()
        {
            // Zero offset, not a preview.
            CamParent.MoveSelected(mSelectedPositions, Vector2.Zero, false);
            RestorePreviousTool();
        }

        private void FinalizeMove()
        {
            // The layout is refreshed only if at least one feature was recorded.
            if (mSelectedPositions.Count() > 0)
            {
                CamParent.PieceView.RefreshLayout();
            }
            RestorePreviousTool();
        }

        private void DoMove(Vector2 mouseMove)
        {
            CamParent.MoveSelected(mSelectedPositions, mouseMove, false);
            FinalizeMove();
        }

        /// <summary>
        /// Always switches to a new SelectionTool, and resets the state and coordinate input mode
        /// first.
        /// </summary>
        private void RestorePreviousTool()
        {
            mToolState = ToolState.SelectingFirstPoint;
            SetCoordInputMode(CoordInputMode.None);
            mParentControl.SelectUserTool(new SelectionTool());
        }

        private void CoordsEditor_KeyDown(object sender, KeyEventArgs e)
        {
            // The vector accepted from the editor is passed straight to DoMove as the offset, not
            // subtracted from the reference point.
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
            {
                Vector2 v;
                if (AcceptTextEdit(out v))
                {
                    DoMove(v);
                }
            }
            else if (e.KeyCode == Keys.Escape)
            {
                CancelMove();
            }
        }
    }
}
