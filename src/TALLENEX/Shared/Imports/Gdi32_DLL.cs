using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TALLENEX.Shared.Imports
{
    /// <summary>
    /// The gdi32 drawing calls the program uses, done with WinForms so they also work where
    /// there is no gdi32. In an XOR (or NOT) raster mode a polyline is drawn reversibly with
    /// <see cref="ControlPaint"/> on the screen, over the control being dragged on, so drawing it
    /// twice takes it away again; otherwise it is drawn in black on the device context.
    /// </summary>
    public static class Gdi32_DLL
    {
        /// <summary>
        /// The binary raster operations (mixing modes) of SetROP2 that are drawn, with their gdi32
        /// values.
        /// </summary>
        public enum BinaryRasterOperation
        {
            /// <summary>
            /// Pixel is the inverse of the screen.
            /// </summary>
            R2_NOT = 6,

            /// <summary>
            /// Pixel is the pen XOR the screen.
            /// </summary>
            R2_XORPEN = 7,

            /// <summary>
            /// Pixel is the inverse of the pen XOR the screen.
            /// </summary>
            R2_NOTXORPEN = 10,

            /// <summary>
            /// Pixel is the pen (the default).
            /// </summary>
            R2_COPYPEN = 13
        }

        /// <summary>
        /// A point in the logical (client) coordinates of a device context.
        /// </summary>
        public struct POINT
        {
            /// <summary>
            /// The x coordinate.
            /// </summary>
            public int x;

            /// <summary>
            /// The y coordinate.
            /// </summary>
            public int y;
        }

        // The raster mode set on each device context; a context not listed draws with R2_COPYPEN.
        private static readonly Dictionary<IntPtr, BinaryRasterOperation> mRasterModes = new Dictionary<IntPtr, BinaryRasterOperation>();

        /// <summary>
        /// Sets how a device context mixes what it draws with what is there.
        /// </summary>
        /// <param name="hdc">The device context.</param>
        /// <param name="mode">The new mode.</param>
        /// <returns>The mode it had before.</returns>
        public static BinaryRasterOperation SetROP2(IntPtr hdc, BinaryRasterOperation mode)
        {
            BinaryRasterOperation old;
            if (!mRasterModes.TryGetValue(hdc, out old))
            {
                old = BinaryRasterOperation.R2_COPYPEN;
            }
            if (mode == BinaryRasterOperation.R2_COPYPEN)
            {
                mRasterModes.Remove(hdc);
            }
            else
            {
                mRasterModes[hdc] = mode;
            }
            return old;
        }

        /// <summary>
        /// Draws lines joining the first count points.
        /// </summary>
        /// <param name="hdc">The device context.</param>
        /// <param name="points">The points, in the context's client coordinates.</param>
        /// <param name="count">How many points to join.</param>
        /// <returns>Whether anything was drawn.</returns>
        public static bool Polyline(IntPtr hdc, POINT[] points, int count)
        {
            if (points == null || count < 2 || count > points.Length)
            {
                return false;
            }
            Point[] clientPoints = points.Take(count).Select(p => new Point(p.x, p.y)).ToArray();

            BinaryRasterOperation mode;
            if (mRasterModes.TryGetValue(hdc, out mode) &&
                (mode == BinaryRasterOperation.R2_XORPEN || mode == BinaryRasterOperation.R2_NOTXORPEN || mode == BinaryRasterOperation.R2_NOT))
            {
                return DrawReversible(clientPoints);
            }

            if (hdc == IntPtr.Zero)
            {
                return false;
            }
            using (Graphics graphics = Graphics.FromHdc(hdc))
            {
                graphics.DrawLines(Pens.Black, clientPoints);
            }
            return true;
        }

        /// <summary>
        /// Draws the polyline reversibly on the screen over the control the mouse is dragging on
        /// (the one that has captured it), or else the control under the mouse. A closed
        /// axis-aligned rectangle becomes a reversible frame.
        /// </summary>
        private static bool DrawReversible(Point[] clientPoints)
        {
            Control control = FindCapturingControl() ?? FindControlUnderMouse();
            if (control == null)
            {
                return false;
            }

            Point[] screenPoints = clientPoints.Select(p => control.PointToScreen(p)).ToArray();
            Rectangle frame;
            if (IsClosedRectangle(screenPoints, out frame))
            {
                ControlPaint.DrawReversibleFrame(frame, control.BackColor, FrameStyle.Dashed);
            }
            else
            {
                for (int i = 1; i < screenPoints.Length; i++)
                {
                    ControlPaint.DrawReversibleLine(screenPoints[i - 1], screenPoints[i], control.BackColor);
                }
            }
            return true;
        }

        private static bool IsClosedRectangle(Point[] points, out Rectangle frame)
        {
            frame = Rectangle.Empty;
            if (points.Length != 5 || points[0] != points[4])
            {
                return false;
            }
            for (int i = 1; i < points.Length; i++)
            {
                if (points[i - 1].X != points[i].X && points[i - 1].Y != points[i].Y)
                {
                    return false;
                }
            }
            int left = points.Min(p => p.X);
            int top = points.Min(p => p.Y);
            frame = new Rectangle(left, top, points.Max(p => p.X) - left, points.Max(p => p.Y) - top);
            return true;
        }

        private static Control FindCapturingControl()
        {
            foreach (Form form in Application.OpenForms)
            {
                Control found = FindCapturing(form);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static Control FindCapturing(Control control)
        {
            if (control.Capture)
            {
                return control;
            }
            foreach (Control child in control.Controls)
            {
                Control found = FindCapturing(child);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static Control FindControlUnderMouse()
        {
            Point mouse = Control.MousePosition;
            foreach (Form form in Application.OpenForms)
            {
                if (!form.Visible || !form.Bounds.Contains(mouse))
                {
                    continue;
                }
                Control control = form;
                Control child;
                while ((child = control.GetChildAtPoint(control.PointToClient(mouse), GetChildAtPointSkip.Invisible)) != null)
                {
                    control = child;
                }
                return control;
            }
            return null;
        }
    }
}
