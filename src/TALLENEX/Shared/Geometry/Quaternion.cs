namespace TALLENEX.Shared.Geometry
{
    using System;

    /// <summary>
    /// A rotation stored as a unit quaternion W + Xi + Yj + Zk.
    /// </summary>
    public struct Quaternion
    {
        #region Data

        /// <summary>Scalar part.</summary>
        public double W;
        /// <summary>i component.</summary>
        public double X;
        /// <summary>j component.</summary>
        public double Y;
        /// <summary>k component.</summary>
        public double Z;

        #endregion

        /// <summary>
        /// Creates a quaternion from its parts.
        /// </summary>
        public Quaternion(double w, double x, double y, double z)
        {
            W = w;
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// The rotation that takes the world X, Y and Z axes onto the three given axes, which
        /// must be unit length and at right angles (a right-handed set).
        /// </summary>
        /// <param name="xAxis">Image of the X axis.</param>
        /// <param name="yAxis">Image of the Y axis.</param>
        /// <param name="zAxis">Image of the Z axis.</param>
        /// <returns>The rotation.</returns>
        public static Quaternion AxesRotation(Vector3 xAxis, Vector3 yAxis, Vector3 zAxis)
        {
            // The axes are the columns of the rotation matrix R; the quaternion is read from it
            // through the largest of the four diagonal sums, which keeps the division stable.
            double m11 = xAxis.X, m12 = yAxis.X, m13 = zAxis.X;
            double m21 = xAxis.Y, m22 = yAxis.Y, m23 = zAxis.Y;
            double m31 = xAxis.Z, m32 = yAxis.Z, m33 = zAxis.Z;

            double trace = m11 + m22 + m33;
            Quaternion q;
            if (trace > 0.0)
            {
                double s = Math.Sqrt(trace + 1.0) * 2.0;
                q = new Quaternion(0.25 * s, (m32 - m23) / s, (m13 - m31) / s, (m21 - m12) / s);
            }
            else if (m11 > m22 && m11 > m33)
            {
                double s = Math.Sqrt(1.0 + m11 - m22 - m33) * 2.0;
                q = new Quaternion((m32 - m23) / s, 0.25 * s, (m12 + m21) / s, (m13 + m31) / s);
            }
            else if (m22 > m33)
            {
                double s = Math.Sqrt(1.0 + m22 - m11 - m33) * 2.0;
                q = new Quaternion((m13 - m31) / s, (m12 + m21) / s, 0.25 * s, (m23 + m32) / s);
            }
            else
            {
                double s = Math.Sqrt(1.0 + m33 - m11 - m22) * 2.0;
                q = new Quaternion((m21 - m12) / s, (m13 + m31) / s, (m23 + m32) / s, 0.25 * s);
            }

            return q;
        }
    }
}
