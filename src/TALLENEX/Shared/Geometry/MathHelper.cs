namespace TALLENEX.Shared.Geometry
{
    using System;
    using System.Drawing;

    /// <summary>
    /// Small numeric helpers.
    /// </summary>
    public static class MathHelper
    {
        /// <summary>
        /// Limits a value to the range [min, max].
        /// </summary>
        public static double Clamp(double value, double min, double max)
        {
            return value < min ? min : (value > max ? max : value);
        }

        /// <summary>
        /// Limits a value to the range [min, max].
        /// </summary>
        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : (value > max ? max : value);
        }

        /// <summary>
        /// Limits a value to the range [min, max].
        /// </summary>
        public static int Clamp(int value, int min, int max)
        {
            return value < min ? min : (value > max ? max : value);
        }

        /// <summary>
        /// The 2D cross product of the two steps a-&gt;b and b-&gt;c: zero when the three points
        /// are in line, positive when the path turns anticlockwise at b.
        /// </summary>
        public static float GetCrossProduct(PointF a, PointF b, PointF c)
        {
            return (b.X - a.X) * (c.Y - b.Y) - (b.Y - a.Y) * (c.X - b.X);
        }
    }
}
