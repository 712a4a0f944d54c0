/*
 * Tool that builds a measurement from three left clicks: a start point, an end point, then a
 * position for the measurement line. OnMouseMove keeps mMouseSnapPosition current, snapped through
 * the piece view's snaps manager during the first two stages. OnMouseDown copies that position
 * into the stored points and advances the click state. Draw previews the measurement being built,
 * and the status text prompts for the next click.
 */
using TALLENEX.Shared.Geometry;
using System.Drawing;

namespace TALLENEX.Applications.Cam
{
    public class MeasureTool : UserTool
    {
        /// <summary>
        /// Cycles NothingDefined, FirstPointDefined, SecondPointDefined, and returns to
        /// NothingDefined after the third click.
        /// </summary>
        private enum ClickState { NothingDefined, FirstPointDefined, SecondPointDefined }
        private ClickState mClickState = ClickState.NothingDefined;

        private Vector2 mStartPosition;
        private Vector2 mEndPosition;
        /// <summary>
        /// Cursor position in drawing coordinates, replaced by the snap result whenever a snap
        /// query succeeds; every click reads it.
        /// </summary>
        private Vector2 mMouseSnapPosition;
        /// <summary>
        /// Kept for Draw; it is not rebuilt while the line position is being placed, so the last
        /// query result stays on screen.
        /// </summary>
        private SnapQuery mSnapQuery;
        private MeasurementType mMeasurementType = MeasurementType.Aligned;

        public Controls.CamControl CamParent { get { return mParentControl; } }

        public MeasurementType MeasurementType
        {
            get { return mMeasurementType; }
            set { mMeasurementType = value; }
        }

        public override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
                return;
            switch (mClickState)
            {
                case ClickState.NothingDefined:
                    mStartPosition = mMouseSnapPosition;
                    mClickState = ClickState.FirstPointDefined;
                    CamParent.SetStatusText(CamViewerStrings.MeasurePrompt2);
                    break;
                case ClickState.FirstPointDefined:
                    mEndPosition = mMouseSnapPosition;
                    mClickState = ClickState.SecondPointDefined;
                    CamParent.SetStatusText(CamViewerStrings.MeasurePrompt3);
                    break;
                // The third click asks the piece view for the finished measurement. A null result
                // adds nothing, but the tool still resets for a new measurement.
                case ClickState.SecondPointDefined:
                    Measurement measurement =
                        mParentControl.PieceView.CreateMeasurement(mStartPosition, mEndPosition, mMouseSnapPosition, mMeasurementType);
                    if (measurement != null)
                    {
                        mParentControl.AddMeasurement(measurement);
                    }
                    mClickState = ClickState.NothingDefined;
                    CamParent.SetStatusText(CamViewerStrings.MeasurePrompt1);
                    break;
            }

            mParentControl.Invalidate();
        }

        public override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            mMouseSnapPosition = (Vector2)mParentControl.PointToDrawing(e.Location);

            // No snapping while placing the line position, so it follows the raw cursor.
            if (mClickState != ClickState.SecondPointDefined)
            {
                mSnapQuery = new SnapQuery();
                // Once a start point exists it becomes the query's OriginalPosition.
                if (mClickState != ClickState.NothingDefined)
                    mSnapQuery.OriginalPosition = mStartPosition;
                mSnapQuery.MousePosition = mMouseSnapPosition;
                if (CamParent.PieceView.SnapsManager.DoSnapQuery(mSnapQuery, false))
                {
                    mMouseSnapPosition = mSnapQuery.SnapPosition.Value;
                }
            }

            mParentControl.Invalidate();
        }

        public override void Draw(System.Drawing.Graphics graphics)
        {
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

            if (mSnapQuery != null)
            {
                CamParent.DrawSnapQueryResult(graphics, mSnapQuery);
            }

            // In the first stage the cursor stands in as the end point with no line position; in
            // the second it is used as the line position.
            if (mClickState == ClickState.FirstPointDefined)
            {
                DrawMeasurement(graphics, mStartPosition, mMouseSnapPosition, null);
            }
            else if (mClickState == ClickState.SecondPointDefined)
            {
                DrawMeasurement(graphics, mStartPosition, mEndPosition, mMouseSnapPosition);
            }
        }

        /// <summary>
        /// Shows the No cursor when the piece view cannot create a measurement from these points,
        /// and restores the default cursor otherwise.
        /// </summary>
        private void DrawMeasurement(Graphics graphics, Vector2 start, Vector2 end, Vector2? linePosition)
        {
            Controls.CamControl parent = mParentControl;
            Measurement measurement = parent.PieceView.CreateMeasurement(start, end, linePosition, mMeasurementType);
            if (measurement != null)
            {
                parent.PieceView.DrawMeasurement(graphics, measurement);
                mParentControl.Cursor = null;
            }
            else
            {
                mParentControl.Cursor = System.Windows.Forms.Cursors.No;
            }
        }

        public override void OnToolActivate()
        {
            base.OnToolActivate();
            CamParent.SetStatusText(CamViewerStrings.MeasurePrompt1);
        }
    }
}
