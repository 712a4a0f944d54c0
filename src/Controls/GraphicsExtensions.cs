/*
 * Centre-based drawing helpers for System.Drawing.Graphics: each turns a centre point and a
 * diameter into the top-left corner and size the underlying Graphics call expects, by subtracting
 * half the diameter from both coordinates.
 */
using System.Drawing;

namespace TALLENEX.Applications.Cam.Controls {
   public static class GraphicsExtensions {
      /// <summary>
      /// Example: centre (10, 10) and diameter 4 fill the box from (8, 8) with width and height 4.
      /// </summary>
      public static void FillCircle(this Graphics graphics, Brush brush, PointF centre, float diameter) {
         graphics.FillEllipse(brush, centre.X - (diameter / 2), centre.Y - (diameter / 2), diameter, diameter);
      }

      public static void FillSquare(this Graphics graphics, Brush brush, PointF centre, float diameter) {
         graphics.FillRectangle(brush, centre.X - (diameter / 2), centre.Y - (diameter / 2), diameter, diameter);
      }

      public static void DrawCircle(this Graphics graphics, Pen pen, PointF centre, float diameter) {
         graphics.DrawEllipse(pen, centre.X - (diameter / 2), centre.Y - (diameter / 2), diameter, diameter);
      }

      /// <summary>
      /// Angles pass straight through to Graphics.DrawArc, so they are in degrees measured
      /// clockwise from the x-axis.
      /// </summary>
      public static void DrawArc(this Graphics graphics, Pen pen, PointF centre, float diameter, float startAngle, float sweepAngle) {
         graphics.DrawArc(pen, centre.X - (diameter / 2), centre.Y - (diameter / 2), diameter, diameter, startAngle, sweepAngle);
      }

      public static void DrawSquare(this Graphics graphics, Pen pen, PointF centre, float diameter) {
         graphics.DrawRectangle(pen, centre.X - (diameter / 2), centre.Y - (diameter / 2), diameter, diameter);
      }

      /// <summary>
      /// Unpacks the RectangleF into its four floats for the Graphics.DrawRectangle overload.
      /// </summary>
      public static void DrawRectangle(this Graphics graphics, Pen pen, RectangleF rectangle) {
         graphics.DrawRectangle(pen, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
      }
   }
}
