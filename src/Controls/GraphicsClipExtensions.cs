using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TALLENEX.Applications.Cam.Controls
{
    /// <summary>
    /// Clipping to a face outline inside the strip of a draw section.
    /// </summary>
    internal static class GraphicsClipExtensions
    {
        /// <summary>
        /// Narrows the clip to the inside of the path. The clip is taken as its visible bounding
        /// rectangle (the strip of a draw section, as PieceView.DrawPiece sets it): the path is
        /// cut to that rectangle here and becomes the clip itself. Intersecting the two regions
        /// instead fails under Mono, whose GDI+ combines regions as bitmaps over their bounds in
        /// world units, which a piece drawn in millimetres soon outgrows.
        /// </summary>
        internal static void ClipToPath(this Graphics graphics, GraphicsPath path)
        {
            RectangleF bounds = graphics.VisibleClipBounds;
            using (GraphicsPath flat = (GraphicsPath)path.Clone())
            {
                flat.Flatten();
                PointF[] points = flat.PathPoints;
                byte[] types = flat.PathTypes;
                GraphicsPath cut = new GraphicsPath(flat.FillMode);
                for (int start = 0, end; start < points.Length; start = end)
                {
                    // A figure runs from a start point (type 0) to the next one.
                    for (end = start + 1; end < points.Length && (types[end] & 7) != 0; end++)
                    {
                    }

                    List<PointF> figure = new List<PointF>(new ArraySegment<PointF>(points, start, end - start));
                    figure = CutPolygon(figure, p => p.X - bounds.Left);
                    figure = CutPolygon(figure, p => bounds.Right - p.X);
                    figure = CutPolygon(figure, p => p.Y - bounds.Top);
                    figure = CutPolygon(figure, p => bounds.Bottom - p.Y);
                    if (figure.Count > 2)
                    {
                        cut.AddPolygon(figure.ToArray());
                    }
                }

                graphics.Clip = new Region(cut);
            }
        }

        /// <summary>
        /// Keeps the part of a closed polygon where inside(p) is not negative (one side of a
        /// straight line), adding the points where its edges cross the line.
        /// </summary>
        private static List<PointF> CutPolygon(List<PointF> polygon, Func<PointF, float> inside)
        {
            List<PointF> result = new List<PointF>();
            for (int i = 0; i < polygon.Count; i++)
            {
                PointF p = polygon[i];
                PointF q = polygon[(i + 1) % polygon.Count];
                float dp = inside(p);
                float dq = inside(q);
                if (dp >= 0)
                {
                    result.Add(p);
                }

                if ((dp >= 0) != (dq >= 0))
                {
                    float t = dp / (dp - dq);
                    result.Add(new PointF(p.X + (q.X - p.X) * t, p.Y + (q.Y - p.Y) * t));
                }
            }

            return result;
        }
    }
}
