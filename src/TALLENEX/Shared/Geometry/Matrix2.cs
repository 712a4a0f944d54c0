namespace TALLENEX.Shared.Geometry
{
    using System;

    /// <summary>
    /// A 2x2 matrix for 2D rotations. Mrc is the element in row r and column c, and a vector is
    /// multiplied as a column: (M11 x + M12 y, M21 x + M22 y). It is a value type, so
    /// <see cref="Identity"/> may be copied and its fields then set.
    /// </summary>
    public struct Matrix2
    {
        #region Data

        /// <summary>
        /// Row 1, column 1.
        /// </summary>
        public double M11;

        /// <summary>
        /// Row 1, column 2.
        /// </summary>
        public double M12;

        /// <summary>
        /// Row 2, column 1.
        /// </summary>
        public double M21;

        /// <summary>
        /// Row 2, column 2.
        /// </summary>
        public double M22;

        #endregion

        #region Static values

        /// <summary>
        /// The identity matrix.
        /// </summary>
        public static Matrix2 Identity
        {
            get
            {
                Matrix2 m = new Matrix2();
                m.M11 = 1.0;
                m.M22 = 1.0;
                return m;
            }
        }

        /// <summary>
        /// Rotation anticlockwise (from +X towards +Y) by the given angle.
        /// </summary>
        /// <param name="angleRadians">Angle in radians.</param>
        /// <returns>The rotation matrix.</returns>
        public static Matrix2 Rotation(double angleRadians)
        {
            double cos = Math.Cos(angleRadians);
            double sin = Math.Sin(angleRadians);
            Matrix2 m = new Matrix2();
            m.M11 = cos;
            m.M12 = -sin;
            m.M21 = sin;
            m.M22 = cos;
            return m;
        }

        #endregion

        #region Operators

        /// <summary>
        /// Transforms a vector.
        /// </summary>
        public static Vector2 operator *(Matrix2 m, Vector2 v)
        {
            return new Vector2(m.M11 * v.X + m.M12 * v.Y, m.M21 * v.X + m.M22 * v.Y);
        }

        #endregion
    }
}
