using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TALLENEX.Shared.Utility
{
    /// <summary>
    /// Window capture for printing controls, done with WinForms rather than user32.
    /// </summary>
    public static class FileOpener
    {
        // Windows being captured: a control whose OnPrint calls PrintWindow is printed again by
        // DrawToBitmap on some platforms, and the second call must not recurse.
        private static readonly HashSet<IntPtr> mWindowsBeingPrinted = new HashSet<IntPtr>();

        /// <summary>
        /// Draws the window's current image at the origin of a device context, as user32's
        /// PrintWindow does.
        /// </summary>
        /// <param name="hwnd">The handle of the window (a WinForms control).</param>
        /// <param name="hdc">The device context to draw on, from <see cref="Graphics.GetHdc()"/>.</param>
        /// <param name="flags">PrintWindow flags; none changes what is drawn.</param>
        /// <returns>Whether the window was drawn.</returns>
        public static bool PrintWindow(IntPtr hwnd, IntPtr hdc, uint flags)
        {
            Control control = Control.FromHandle(hwnd);
            if (control == null || hdc == IntPtr.Zero || control.Width <= 0 || control.Height <= 0)
            {
                return false;
            }
            if (!mWindowsBeingPrinted.Add(hwnd))
            {
                return false;
            }

            try
            {
                using (Bitmap image = new Bitmap(control.Width, control.Height))
                {
                    control.DrawToBitmap(image, new Rectangle(Point.Empty, control.Size));
                    using (Graphics graphics = Graphics.FromHdc(hdc))
                    {
                        graphics.DrawImageUnscaled(image, Point.Empty);
                    }
                }
                return true;
            }
            finally
            {
                mWindowsBeingPrinted.Remove(hwnd);
            }
        }
    }
}
