// Stand-in for the 3D renderer's view tools (TALLENEX.Shared.Graphics3D): the UserTool base and the
// rotate, pan, zoom, window-in and selection tools that drive a View3DControl's camera with the
// mouse. They have a namespace of their own because the program's 2D tools have the same names in
// TALLENEX.Applications.Cam, and files that import TALLENEX.Shared.Graphics3D inside their
// namespace block would otherwise get these in place of those.
namespace TALLENEX.Shared.Graphics3D.UserTools
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// A mouse tool of a 3D view. A left-button drag is the tool's action.
    /// </summary>
    public abstract class UserTool
    {
        private View3DControl mView;
        private Point mDragStart;
        private Point mLastPoint;
        private bool mDragging;

        protected UserTool(View3DControl view)
        {
            mView = view;
        }

        protected View3DControl View
        {
            get { return mView; }
        }

        /// <summary>
        /// True while a left-button drag is under way.
        /// </summary>
        protected bool Dragging
        {
            get { return mDragging; }
        }

        protected Point DragStart
        {
            get { return mDragStart; }
        }

        internal void MouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                mDragging = true;
                mDragStart = e.Location;
                mLastPoint = e.Location;
            }
        }

        internal void MouseMove(MouseEventArgs e)
        {
            if (mDragging)
            {
                Point delta = new Point(e.X - mLastPoint.X, e.Y - mLastPoint.Y);
                mLastPoint = e.Location;
                OnDrag(delta, e.Location);
            }
        }

        internal void MouseUp(MouseEventArgs e)
        {
            if (mDragging && e.Button == MouseButtons.Left)
            {
                mDragging = false;
                OnDragEnd(e.Location);
            }
        }

        /// <summary>
        /// Abandons a drag under way. Returns false when there was none.
        /// </summary>
        internal bool CancelAction()
        {
            if (!mDragging)
            {
                return false;
            }
            mDragging = false;
            return true;
        }

        /// <summary>
        /// The mouse moved by delta pixels during a drag.
        /// </summary>
        protected virtual void OnDrag(Point delta, Point location)
        {
        }

        /// <summary>
        /// The drag ended at a point.
        /// </summary>
        protected virtual void OnDragEnd(Point location)
        {
        }
    }

    /// <summary>
    /// Dragging orbits the camera round its target.
    /// </summary>
    public class RotateTool : UserTool
    {
        public RotateTool(View3DControl view)
            : base(view)
        {
        }

        protected override void OnDrag(Point delta, Point location)
        {
            View.Camera.Rotate(delta, View.ClientRectangle);
            View.Invalidate();
        }
    }

    /// <summary>
    /// Dragging slides the scene with the mouse.
    /// </summary>
    public class PanTool : UserTool
    {
        public PanTool(View3DControl view)
            : base(view)
        {
        }

        protected override void OnDrag(Point delta, Point location)
        {
            View.Camera.Pan(delta, View.ClientRectangle);
            View.Invalidate();
        }
    }

    /// <summary>
    /// Dragging down zooms out and dragging up zooms in.
    /// </summary>
    public class ZoomTool : UserTool
    {
        public ZoomTool(View3DControl view)
            : base(view)
        {
        }

        protected override void OnDrag(Point delta, Point location)
        {
            View.Camera.Zoom(delta.Y, View.ClientRectangle.Height);
            View.Invalidate();
        }
    }

    /// <summary>
    /// Dragging out a rectangle zooms the view onto it.
    /// </summary>
    public class WindowInTool : UserTool
    {
        public WindowInTool(View3DControl view)
            : base(view)
        {
        }

        protected override void OnDragEnd(Point location)
        {
            int height = View.ClientRectangle.Height;
            // Window coordinates run up from the bottom of the view.
            Rectangle window = Rectangle.FromLTRB(
                Math.Min(DragStart.X, location.X),
                height - Math.Max(DragStart.Y, location.Y),
                Math.Max(DragStart.X, location.X),
                height - Math.Min(DragStart.Y, location.Y));
            View.Camera.ZoomToWindow(window);
            View.Invalidate();
        }
    }

    /// <summary>
    /// Leaves the camera alone, so that clicks go only to the program's own mouse handlers.
    /// </summary>
    public class SelectionTool : UserTool
    {
        public SelectionTool(View3DControl view)
            : base(view)
        {
        }
    }
}
