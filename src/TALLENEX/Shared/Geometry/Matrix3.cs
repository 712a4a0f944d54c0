namespace TALLENEX.Shared.Geometry
{
    using System;

    /// <summary>
    /// A 3x3 matrix, the rotation part of a <see cref="Matrix4"/>. Mrc is the element in row r and
    /// column c; vectors are multiplied as columns.
    /// </summary>
    public struct Matrix3
    {
        #region Data

        /// <summary>Row 1, column 1.</summary>
        public double M11;
        /// <summary>Row 1, column 2.</summary>
        public double M12;
        /// <summary>Row 1, column 3.</summary>
        public double M13;
        /// <summary>Row 2, column 1.</summary>
        public double M21;
        /// <summary>Row 2, column 2.</summary>
        public double M22;
        /// <summary>Row 2, column 3.</summary>
        public double M23;
        /// <summary>Row 3, column 1.</summary>
        public double M31;
        /// <summary>Row 3, column 2.</summary>
        public double M32;
        /// <summary>Row 3, column 3.</summary>
        public double M33;

        #endregion

        #region Static values

        /// <summary>
        /// Rotation by the given angles about the fixed X, Y and Z axes, applied in that order
        /// (the product Rz * Ry * Rx). Each angle turns anticlockwise when looking down its axis
        /// towards the origin.
        /// </summary>
        /// <param name="x">Angle about X in radians.</param>
        /// <param name="y">Angle about Y in radians.</param>
        /// <param name="z">Angle about Z in radians.</param>
        /// <returns>The rotation matrix.</returns>
        public static Matrix3 EulerAnglesXYZ(double x, double y, double z)
        {
            double cx = Math.Cos(x), sx = Math.Sin(x);
            double cy = Math.Cos(y), sy = Math.Sin(y);
            double cz = Math.Cos(z), sz = Math.Sin(z);

            Matrix3 rx = FromRows(1.0, 0.0, 0.0, 0.0, cx, -sx, 0.0, sx, cx);
            Matrix3 ry = FromRows(cy, 0.0, sy, 0.0, 1.0, 0.0, -sy, 0.0, cy);
            Matrix3 rz = FromRows(cz, -sz, 0.0, sz, cz, 0.0, 0.0, 0.0, 1.0);
            return rz * ry * rx;
        }

        /// <summary>
        /// Builds a matrix from its elements, row by row.
        /// </summary>
        internal static Matrix3 FromRows(double m11, double m12, double m13, double m21, double m22, double m23, double m31, double m32, double m33)
        {
            Matrix3 m;
            m.M11 = m11; m.M12 = m12; m.M13 = m13;
            m.M21 = m21; m.M22 = m22; m.M23 = m23;
            m.M31 = m31; m.M32 = m32; m.M33 = m33;
            return m;
        }

        #endregion

        #region Operators

        /// <summary>
        /// Matrix product: (a * b) * v equals a * (b * v).
        /// </summary>
        public static Matrix3 operator *(Matrix3 a, Matrix3 b)
        {
            return FromRows(
                a.M11 * b.M11 + a.M12 * b.M21 + a.M13 * b.M31,
                a.M11 * b.M12 + a.M12 * b.M22 + a.M13 * b.M32,
                a.M11 * b.M13 + a.M12 * b.M23 + a.M13 * b.M33,
                a.M21 * b.M11 + a.M22 * b.M21 + a.M23 * b.M31,
                a.M21 * b.M12 + a.M22 * b.M22 + a.M23 * b.M32,
                a.M21 * b.M13 + a.M22 * b.M23 + a.M23 * b.M33,
                a.M31 * b.M11 + a.M32 * b.M21 + a.M33 * b.M31,
                a.M31 * b.M12 + a.M32 * b.M22 + a.M33 * b.M32,
                a.M31 * b.M13 + a.M32 * b.M23 + a.M33 * b.M33);
        }

        #endregion
    }
}
