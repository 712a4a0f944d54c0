namespace TALLENEX.Shared.Geometry
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    /// <summary>
    /// Intersection and containment tests on points, lines, circles and polygons.
    /// </summary>
    public static class Functions
    {
        #region Lines

        /// <summary>
        /// Intersects the infinite line through a1 and a2 with the infinite line through b1 and
        /// b2. The crossing is a1 + fractionA * (a2 - a1) = b1 + fractionB * (b2 - b1); fractions
        /// outside 0..1 lie on the extensions of the segments.
        /// </summary>
        /// <param name="a1">Start of the first line.</param>
        /// <param name="a2">End of the first line.</param>
        /// <param name="b1">Start of the second line.</param>
        /// <param name="b2">End of the second line.</param>
        /// <param name="fractionA">Fraction along the first line, 0 when there is no crossing.</param>
        /// <param name="fractionB">Fraction along the second line, 0 when there is no crossing.</param>
        /// <param name="tolerance">Lines whose directions differ by a sine of at most this are
        /// taken as parallel.</param>
        /// <returns>False when the lines are parallel (or either has zero length).</returns>
        public static bool LineLineIntersectionFractions2D(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2, out double fractionA, out double fractionB, double tolerance = 0.0)
        {
            fractionA = 0.0;
            fractionB = 0.0;

            Vector2 da = a2 - a1;
            Vector2 db = b2 - b1;
            double denominator = da * db;
            double lengths = da.Length() * db.Length();
            if (lengths == 0.0 || Math.Abs(denominator) <= tolerance * lengths)
            {
                return false;
            }

            Vector2 offset = b1 - a1;
            fractionA = (offset * db) / denominator;
            fractionB = (offset * da) / denominator;
            return true;
        }

        /// <summary>
        /// Whether a point lies within a distance of the segment from lineStart to lineEnd.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="lineStart">Start of the segment.</param>
        /// <param name="lineEnd">End of the segment.</param>
        /// <param name="fraction">Fraction along the segment (0 to 1) of the point on it nearest
        /// to the given point.</param>
        /// <param name="tolerance">Largest distance counted as on the segment.</param>
        /// <returns>True when the point is within tolerance of the segment.</returns>
        public static bool PointLineIntersection2D(Vector2 point, Vector2 lineStart, Vector2 lineEnd, out double fraction, double tolerance)
        {
            Vector2 line = lineEnd - lineStart;
            double lengthSquared = line.LengthSquared();
            fraction = lengthSquared == 0.0 ? 0.0 : ((point - lineStart) % line) / lengthSquared;
            fraction = Math.Max(0.0, Math.Min(1.0, fraction));

            Vector2 nearest = lineStart + line * fraction;
            return (point - nearest).Length() <= tolerance;
        }

        /// <summary>
        /// Whether any part of the segment from (x1, y1) to (x2, y2) lies in the rectangle, edges
        /// included.
        /// </summary>
        public static bool LineCrossRectangle(float x1, float y1, float x2, float y2, Rectangle rect)
        {
            // Liang-Barsky clipping: the segment is x1 + t*dx for t in 0..1, narrowed by each of
            // the four sides in turn.
            double dx = x2 - x1;
            double dy = y2 - y1;
            double tMin = 0.0;
            double tMax = 1.0;
            double[] p = { -dx, dx, -dy, dy };
            double[] q = { x1 - rect.Left, rect.Right - x1, y1 - rect.Top, rect.Bottom - y1 };

            for (int i = 0; i < 4; i++)
            {
                if (p[i] == 0.0)
                {
                    if (q[i] < 0.0)
                    {
                        return false;
                    }
                }
                else
                {
                    double t = q[i] / p[i];
                    if (p[i] < 0.0)
                    {
                        tMin = Math.Max(tMin, t);
                    }
                    else
                    {
                        tMax = Math.Min(tMax, t);
                    }

                    if (tMin > tMax)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        #endregion

        #region Circles

        /// <summary>
        /// Intersects an infinite line with a circle.
        /// </summary>
        /// <param name="lineStart">A point on the line.</param>
        /// <param name="lineDirection">Direction of the line.</param>
        /// <param name="centre">Centre of the circle.</param>
        /// <param name="radius">Radius of the circle.</param>
        /// <param name="p1">The crossing met first when travelling along the direction.</param>
        /// <param name="p2">Second crossing; the same as p1 when the line touches the circle.</param>
        /// <returns>False when the line misses the circle.</returns>
        public static bool LineIntersectsWithCircle(Vector2 lineStart, Vector2 lineDirection, Vector2 centre, double radius, out Vector2 p1, out Vector2 p2)
        {
            p1 = Vector2.Zero;
            p2 = Vector2.Zero;

            // |s + t*d - c|^2 = r^2, a quadratic in t.
            double a = lineDirection.LengthSquared();
            if (a == 0.0)
            {
                return false;
            }

            Vector2 f = lineStart - centre;
            double b = 2.0 * (f % lineDirection);
            double c = f.LengthSquared() - radius * radius;
            double discriminant = b * b - 4.0 * a * c;
            if (discriminant < 0.0)
            {
                // A tangent line can miss by rounding alone; a miss smaller than this counts as a
                // touch.
                double miss = Math.Abs(f * lineDirection) / Math.Sqrt(a) - radius;
                if (miss > 1e-9 * Math.Max(1.0, radius))
                {
                    return false;
                }

                discriminant = 0.0;
            }

            double root = Math.Sqrt(discriminant);
            double t1 = (-b - root) / (2.0 * a);
            double t2 = (-b + root) / (2.0 * a);
            p1 = lineStart + lineDirection * t1;
            p2 = lineStart + lineDirection * t2;
            return true;
        }

        /// <summary>
        /// Intersects two circles.
        /// </summary>
        /// <param name="centre1">Centre of the first circle.</param>
        /// <param name="radius1">Radius of the first circle.</param>
        /// <param name="centre2">Centre of the second circle.</param>
        /// <param name="radius2">Radius of the second circle.</param>
        /// <param name="p1">First crossing, on the left of the line from centre1 to centre2.</param>
        /// <param name="p2">Second crossing, on the right; the same as p1 when the circles touch.</param>
        /// <returns>False when the circles do not meet, or share a centre.</returns>
        public static bool CircleIntersectsWithCircle(Vector2 centre1, double radius1, Vector2 centre2, double radius2, out Vector2 p1, out Vector2 p2)
        {
            p1 = Vector2.Zero;
            p2 = Vector2.Zero;

            Vector2 between = centre2 - centre1;
            double d = between.Length();
            double epsilon = 1e-9 * Math.Max(1.0, radius1 + radius2);
            if (d == 0.0 || d > radius1 + radius2 + epsilon || d < Math.Abs(radius1 - radius2) - epsilon)
            {
                return false;
            }

            // a is the distance from centre1 to the chord joining the crossings, h half the chord.
            double a = (radius1 * radius1 - radius2 * radius2 + d * d) / (2.0 * d);
            double h = Math.Sqrt(Math.Max(0.0, radius1 * radius1 - a * a));
            Vector2 unit = between / d;
            Vector2 mid = centre1 + unit * a;
            Vector2 left = new Vector2(-unit.Y, unit.X);
            p1 = mid + left * h;
            p2 = mid - left * h;
            return true;
        }

        /// <summary>
        /// Whether a point lies inside a circle or on it.
        /// </summary>
        public static bool PointIntersectsWithCircle(Vector2 point, Vector2 centre, double radius)
        {
            return (point - centre).LengthSquared() <= radius * radius;
        }

        /// <summary>
        /// The circle through three points.
        /// </summary>
        /// <param name="p1">First point.</param>
        /// <param name="p2">Second point.</param>
        /// <param name="p3">Third point.</param>
        /// <param name="centre">Centre of the circle.</param>
        /// <param name="radius">Radius of the circle.</param>
        /// <returns>False when the points are in line (or two coincide), so that no circle fits.</returns>
        public static bool GetCircleFromPoints(Vector2 p1, Vector2 p2, Vector2 p3, out Vector2 centre, out double radius)
        {
            centre = Vector2.Zero;
            radius = 0.0;

            // Work relative to p1: the centre c solves 2 c.b = |b|^2 and 2 c.d = |d|^2.
            Vector2 b = p2 - p1;
            Vector2 d = p3 - p1;
            double cross = b * d;
            if (Math.Abs(cross) <= 1e-10 * b.Length() * d.Length())
            {
                return false;
            }

            double bb = b.LengthSquared();
            double dd = d.LengthSquared();
            Vector2 relative = new Vector2((d.Y * bb - b.Y * dd) / (2.0 * cross), (b.X * dd - d.X * bb) / (2.0 * cross));
            centre = p1 + relative;
            radius = relative.Length();
            return true;
        }

        #endregion

        #region Polygons

        /// <summary>
        /// Whether a point is inside a polygon, by the even-odd rule (a ray towards +X crossing an
        /// odd number of sides). Points exactly on a side may count either way.
        /// </summary>
        /// <param name="polygon">Corners of the polygon; the last joins back to the first.</param>
        /// <param name="point">The point.</param>
        /// <returns>True when inside.</returns>
        public static bool PointInPoly2D(IList<Vector2> polygon, Vector2 point)
        {
            bool inside = false;
            int j = polygon.Count - 1;
            for (int i = 0; i < polygon.Count; i++)
            {
                Vector2 a = polygon[i];
                Vector2 b = polygon[j];
                if ((a.Y > point.Y) != (b.Y > point.Y) &&
                    point.X < (b.X - a.X) * (point.Y - a.Y) / (b.Y - a.Y) + a.X)
                {
                    inside = !inside;
                }

                j = i;
            }

            return inside;
        }

        /// <summary>
        /// Whether a 3D point lies on a planar polygon: within tolerance of its plane and inside
        /// or on its outline.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="polygon">Corners of the polygon, in order.</param>
        /// <param name="tolerance">Largest distance from the plane, or from the outline for a
        /// point just outside it.</param>
        /// <param name="normal">Normal of the polygon's plane.</param>
        /// <returns>True when the point is on the polygon.</returns>
        public static bool PointOnPolygon(Vector3 point, IList<Vector3> polygon, double tolerance, Vector3 normal)
        {
            if (polygon == null || polygon.Count < 3)
            {
                return false;
            }

            Vector3 n = normal.GetNormalizedCopy();
            if (Math.Abs((point - polygon[0]) % n) > tolerance)
            {
                return false;
            }

            // Two axes in the plane, at right angles to the normal and to each other.
            Vector3 helper = Math.Abs(n.X) < 0.9 ? Vector3.XAxis : Vector3.YAxis;
            Vector3 u = Cross(n, helper).GetNormalizedCopy();
            Vector3 v = Cross(n, u);

            List<Vector2> flat = new List<Vector2>(polygon.Count);
            foreach (Vector3 corner in polygon)
            {
                Vector3 r = corner - polygon[0];
                flat.Add(new Vector2(r % u, r % v));
            }

            Vector3 rp = point - polygon[0];
            Vector2 p = new Vector2(rp % u, rp % v);
            if (PointInPoly2D(flat, p))
            {
                return true;
            }

            for (int i = 0; i < flat.Count; i++)
            {
                double fraction;
                if (PointLineIntersection2D(p, flat[i], flat[(i + 1) % flat.Count], out fraction, tolerance))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Whether two rectangles overlap, each turned anticlockwise about its Location (top left
        /// corner) by its own angle.
        /// </summary>
        /// <param name="a">First rectangle.</param>
        /// <param name="b">Second rectangle.</param>
        /// <param name="angleA">Turn of the first rectangle, in radians.</param>
        /// <param name="angleB">Turn of the second rectangle, in radians.</param>
        /// <returns>True when they overlap or touch.</returns>
        public static bool RotatedRectanglesIntersect(RectangleF a, RectangleF b, double angleA, double angleB)
        {
            Vector2[] cornersA = GetRotatedCorners(a, angleA);
            Vector2[] cornersB = GetRotatedCorners(b, angleB);

            // Separating axis test: two convex shapes are apart exactly when their projections
            // onto one of the side normals do not overlap. The normals are taken from the turns,
            // not from the sides, so that a rectangle of no width or height (a clicked point, a
            // text not drawn yet) is still tested along both.
            foreach (double angle in new[] { angleA, angleB })
            {
                Matrix2 rotation = Matrix2.Rotation(angle);
                foreach (Vector2 axis in new[] { rotation * new Vector2(1.0, 0.0), rotation * new Vector2(0.0, 1.0) })
                {
                    double minA, maxA, minB, maxB;
                    Project(cornersA, axis, out minA, out maxA);
                    Project(cornersB, axis, out minB, out maxB);
                    if (maxA < minB || maxB < minA)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// 3D cross product.
        /// </summary>
        private static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        /// <summary>
        /// Corners of a rectangle turned about its Location.
        /// </summary>
        private static Vector2[] GetRotatedCorners(RectangleF rect, double angle)
        {
            Matrix2 rotation = Matrix2.Rotation(angle);
            Vector2 origin = rect.Location;
            return new[]
            {
                origin,
                origin + rotation * new Vector2(rect.Width, 0.0),
                origin + rotation * new Vector2(rect.Width, rect.Height),
                origin + rotation * new Vector2(0.0, rect.Height),
            };
        }

        /// <summary>
        /// Range of the projections of some points onto an axis.
        /// </summary>
        private static void Project(Vector2[] points, Vector2 axis, out double min, out double max)
        {
            min = double.PositiveInfinity;
            max = double.NegativeInfinity;
            foreach (Vector2 p in points)
            {
                double d = p % axis;
                min = Math.Min(min, d);
                max = Math.Max(max, d);
            }
        }

        #endregion
    }
}
