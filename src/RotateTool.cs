/*
 * Defines a tool whose mouse-move override is empty, so it does nothing in response to mouse
 * movement.
 */
using System.Windows.Forms;
using System.Drawing;

namespace TALLENEX.Applications.Cam
{
    public class RotateTool : UserTool
    {
        Point mLastMouseLocation = new Point(0, 0);

        public RotateTool()
        {
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
        }
    }
}
