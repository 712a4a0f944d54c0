namespace TALLENEX.Shared.Geometry
{
    using System;

    /// <summary>
    /// Angle conversion constants.
    /// </summary>
    public static class MathUtil
    {
        /// <summary>
        /// Multiply radians by this to get degrees.
        /// </summary>
        public const double RadToDeg = 180.0 / Math.PI;
    }
}
