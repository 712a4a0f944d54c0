/*
 * Pans the parent view by how far the mouse moved since the previous move event, but only while
 * the left button is held and Shift is not.
 */
using System.Windows.Forms;
using System.Drawing;
using TALLENEX.Applications.Cam.Controls;

namespace TALLENEX.Applications.Cam
{
    public class PanTool : UserTool
    {
        private Point mLastMouseLocation = new Point(0, 0);

        public PanTool()
        {
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            Point offset = new Point(
                e.Location.X - mLastMouseLocation.X,
                e.Location.Y - mLastMouseLocation.Y);

            if (e.Button == MouseButtons.Left && !ShiftDown)
            {
                mParentControl.Pan(offset);
            }

            // Updated on every move, pressed or not, so a drag's first offset is measured from the
            // last hover position.
            mLastMouseLocation = e.Location;
        }
    }
}
