/*
 * Helpers for RectangleF: Expand grows a rectangle just enough to contain a point, and GetCentre
 * returns the midpoint of its edges.
 */
using System.Drawing;

namespace TALLENEX.Applications.Cam.Controls {
   public static class RectangleExtensions {
      /// <summary>
      /// RectangleF is a struct passed by value, so the caller must use the returned copy. Example:
      /// (0, 0, 10, 10) and point (-5, 20) give (-5, 0, 15, 20).
      /// </summary>
      public static RectangleF Expand(this RectangleF rectangle, PointF point) {
         if (point.X < rectangle.Left) {
            float num = rectangle.Left - point.X;
            rectangle.X = point.X;
            rectangle.Width = rectangle.Width + num;
         } else {
            if (point.X > rectangle.Right) {
               rectangle.Width = rectangle.Width + (point.X - rectangle.Right);
            }
         }
         if (point.Y < rectangle.Top) {
            float num2 = rectangle.Top - point.Y;
            rectangle.Y = point.Y;
            rectangle.Height = rectangle.Height + num2;
         } else {
            if (point.Y > rectangle.Bottom) {
               rectangle.Height = rectangle.Height + (point.Y - rectangle.Bottom);
            }
         }
         return rectangle;
      }

      public static PointF GetCentre(this RectangleF rectangle) {
         return new PointF((rectangle.Left + rectangle.Right) / 2, (rectangle.Top + rectangle.Bottom) / 2);
      }
   }
}
