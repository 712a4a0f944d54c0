namespace TALLENEX.StruCam
{
    using System;

    /// <summary>
    /// Plane geometry helpers for the piece model.
    /// </summary>
    public static class Geometry
    {
        /// <summary>
        /// Finds the centre of the circle of a given radius through two points. Of the two such
        /// circles, a positive radius takes the one whose centre lies to the left of the direction
        /// from the first point to the second, a negative radius the one to the right. Returns
        /// false, with the centre at the midpoint, when there is no such circle: a zero radius,
        /// coinciding points, or points further apart than the diameter.
        /// </summary>
        public static bool FindCentreFromRadiusAndTwoPoints(double x1, double y1, double x2, double y2, double radius, out double centreX, out double centreY)
        {
            double dx = x2 - x1;
            double dy = y2 - y1;
            double chord = Math.Sqrt(dx * dx + dy * dy);
            double midX = 0.5 * (x1 + x2);
            double midY = 0.5 * (y1 + y2);

            centreX = midX;
            centreY = midY;

            double r = Math.Abs(radius);
            if (r == 0.0 || chord == 0.0 || chord > 2.0 * r + 1e-9)
            {
                return false;
            }

            // Distance from the chord's midpoint to the centre, along the chord's left normal.
            double offset = Math.Sqrt(Math.Max(0.0, r * r - 0.25 * chord * chord));
            double side = radius > 0.0 ? 1.0 : -1.0;
            centreX = midX - side * offset * dy / chord;
            centreY = midY + side * offset * dx / chord;
            return true;
        }
    }
}
