/*
 * Selects entities in the parent view by a click or a dragged rectangle. A left press records the
 * anchor, and a move of more than 5 pixels from it in either axis switches to window selection
 * with an XOR rubber-band outline. On release the outline is erased and Pick is called with either
 * a normalised rectangle or a point. Holding either Control key adds to the selection for
 * rectangles and toggles it for clicks; otherwise the selection is replaced. View changes are
 * refused while a press is pending.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using TALLENEX.Shared.Imports;
using TALLENEX.Applications.Cam.Controls;

namespace TALLENEX.Applications.Cam
{
    public class SelectionTool : UserTool
    {
        #region Fields

        /// <summary>
        /// Set on left press and cleared on left release; a value here means a press is in
        /// progress.
        /// </summary>
        private Point? mMouseDownPosition = null;
        /// <summary>
        /// Corner of the outline last drawn, kept so drawing it again with XOR erases it.
        /// </summary>
        private Point? mPreviousMousePosition = null;
        /// <summary>
        /// Once set during a press it stays set for that press, even if the pointer comes back near
        /// the anchor.
        /// </summary>
        private bool mWindowSelect = false;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public SelectionTool()
        {
        }

        #endregion

        #region Overriden Methods

        public override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                mMouseDownPosition = e.Location;
                mWindowSelect = false;
            }
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            // GetKeyState returns a negative value while the key is held down.
            bool lControlLeft = (User32_DLL.GetKeyState(User32_DLL.VK_LCONTROL) < 0);
            bool lControlRight = (User32_DLL.GetKeyState(User32_DLL.VK_RCONTROL) < 0);
            bool lControl = lControlLeft || lControlRight;

            if (e.Button == MouseButtons.Left && mMouseDownPosition.HasValue)
            {
                if (mWindowSelect)
                {
                    if (mPreviousMousePosition.HasValue)
                    {
                        DrawXORRectangle(mMouseDownPosition.Value, mPreviousMousePosition.Value);
                    }

                    Point lP = mMouseDownPosition.Value;
                    Point lP2 = e.Location;
                    // Dragging to the right gives a crossing pick, and dragging left or straight
                    // up or down gives a window pick; anchor (10,10) and release (40,5) gives
                    // Cross.
                    View2DControl.PickType lPickType = lP2.X > lP.X ? View2DControl.PickType.Cross : View2DControl.PickType.Window;
                    Rectangle lRect = new Rectangle();
                    // Normalised so width and height are never negative: anchor (40,30) and
                    // release (10,50) give X 10, Y 30, Width 30, Height 20.
                    lRect.X = Math.Min(lP.X, lP2.X);
                    lRect.Y = Math.Min(lP.Y, lP2.Y);
                    lRect.Width = Math.Abs(lP.X - lP2.X);
                    lRect.Height = Math.Abs(lP.Y - lP2.Y);

                    mParentControl.Pick(lRect,
                        lPickType,
                        lControl ?
                        View2DControl.SelectionModifier.Add :
                        View2DControl.SelectionModifier.Replace);
                }
                else
                {
                    Point lP = mMouseDownPosition.Value;
                    // A click picks at the press position, not the release position, using a
                    // zero-size rectangle.
                    Rectangle lRect = new Rectangle(lP, Size.Empty);
                    mParentControl.Pick(lRect,
                        View2DControl.PickType.Point,
                        lControl ?
                        View2DControl.SelectionModifier.Toggle :
                        View2DControl.SelectionModifier.Replace);
                }

                // Runs only for a left release that follows a left press; releases of other
                // buttons leave the pending press in place.
                CancelWindowSelect();
            }
        }

        public override bool AllowViewChange()
        {
            return !mMouseDownPosition.HasValue;
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            if (mMouseDownPosition.HasValue)
            {
                int lOffsetX = e.Location.X - mMouseDownPosition.Value.X;
                int lOffsetY = e.Location.Y - mMouseDownPosition.Value.Y;

                // A 6-pixel move in either axis starts window selection, while an offset of (5,5)
                // still counts as a click.
                if (Math.Abs(lOffsetX) > 5 ||
                    Math.Abs(lOffsetY) > 5)
                {
                    mWindowSelect = true;
                }

                if (mWindowSelect)
                {
                    // Drawing the same outline twice with XOR restores the pixels, so the old
                    // outline is erased before the new one is drawn.
                    if (mPreviousMousePosition.HasValue)
                    {
                        DrawXORRectangle(mMouseDownPosition.Value, mPreviousMousePosition.Value);
                    }

                    DrawXORRectangle(mMouseDownPosition.Value, e.Location);
                    mPreviousMousePosition = e.Location;
                }
            }
        }

        #endregion

        #region Public Methods

        #endregion

        #region Private Methods

        private void CancelWindowSelect()
        {
            mMouseDownPosition = null;
            mPreviousMousePosition = null;
        }

        #endregion
    }
}
