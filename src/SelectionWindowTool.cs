/*
 * Picks entities with a rectangle set by two separate left clicks, using the pick type given at
 * construction. The first click stores one corner, and each later mouse move erases and redraws an
 * XOR outline out to the pointer. The second click normalises the two corners into a rectangle,
 * replaces the selection through Pick, resets the click count and asks the parent control to
 * restore the previous tool. The cursor depends on the pick type and on how bright the view
 * background is.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace TALLENEX.Applications.Cam
{
    public class SelectionWindowTool : UserTool
    {
        #region Fields

        /// <summary>
        /// Number of left clicks in the current rectangle: 0 before the first corner, and reset to
        /// 0 after the second.
        /// </summary>
        private int mNumMouseDown = 0;
        private Point mFirstMouseDown;
        private Point mPrevMousePos;
        private TALLENEX.Applications.Cam.Controls.View2DControl.PickType mPickType;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public SelectionWindowTool( TALLENEX.Applications.Cam.Controls.View2DControl.PickType pickType)
        {
            mPickType = pickType;
        }

        #endregion

        #region Properties

        public TALLENEX.Applications.Cam.Controls.View2DControl.PickType PickType 
        {
            get { return mPickType; }
        }

        #endregion

        #region Overriden Methods

        public override Cursor GetCursor()
        {
            if (mPickType == Controls.View2DControl.PickType.Cross)
            {
                // On a background brighter than 0.5 the black cursor variant is loaded; otherwise
                // the plain one is used.
                if (mParentControl.BackColor.GetBrightness() > 0.5f)
                    return LoadCursor("Cursors.CrossSelectionBlack.cur");
                else
                    return LoadCursor("Cursors.CrossSelection.cur");
            }
            else
            {
                if (mParentControl.BackColor.GetBrightness() > 0.5f)
                    return LoadCursor("Cursors.WindowSelectionBlack.cur");
                else
                    return LoadCursor("Cursors.WindowSelection.cur");
            }
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ++mNumMouseDown;

                if (mNumMouseDown == 1)
                {
                    mFirstMouseDown = e.Location;
                    // Seeds the previous position so the first move's erase call refers to the
                    // corner rather than a stale point.
                    mPrevMousePos = mFirstMouseDown;
                }
                else
                {
                    Point lP = mFirstMouseDown;
                    Point lP2 = e.Location;
                    Rectangle lRect = new Rectangle();
                    lRect.X = Math.Min(lP.X, lP2.X);
                    lRect.Y = Math.Min(lP.Y, lP2.Y);
                    lRect.Width = Math.Abs(lP.X - lP2.X);
                    lRect.Height = Math.Abs(lP.Y - lP2.Y);

                    mParentControl.Pick(lRect, 
                        mPickType,
                        Controls.View2DControl.SelectionModifier.Replace);

                    // Reset before restoring the previous tool, so if this instance is used again
                    // it starts over at the first corner.
                    mNumMouseDown = 0;
                    mParentControl.RestorePreviousTool();
                }
            }
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            if (mNumMouseDown > 0)
            {
                // Erases the outline at the previous position, then draws it at the pointer.
                DrawXORRectangle(mFirstMouseDown, mPrevMousePos);
                DrawXORRectangle(mFirstMouseDown, e.Location);
            }

            // Tracked even before the first click, though that click overwrites it.
            mPrevMousePos = e.Location;
        }

        #endregion

        #region Public Methods

        #endregion

        #region Private Methods

        #endregion
    }
}
