namespace TALLENEX.Shared.Geometry
{
    using System;

    /// <summary>
    /// A 4x4 affine transform. Mrc is the element in row r and column c; points are multiplied as
    /// columns (x, y, z, 1), so the translation sits in M14, M24 and M34. It is a value type, so
    /// <see cref="Identity"/> may be copied and then changed.
    /// </summary>
    public struct Matrix4
    {
        #region Data

        /// <summary>Row 1, column 1.</summary>
        public double M11;
        /// <summary>Row 1, column 2.</summary>
        public double M12;
        /// <summary>Row 1, column 3.</summary>
        public double M13;
        /// <summary>Row 1, column 4.</summary>
        public double M14;
        /// <summary>Row 2, column 1.</summary>
        public double M21;
        /// <summary>Row 2, column 2.</summary>
        public double M22;
        /// <summary>Row 2, column 3.</summary>
        public double M23;
        /// <summary>Row 2, column 4.</summary>
        public double M24;
        /// <summary>Row 3, column 1.</summary>
        public double M31;
        /// <summary>Row 3, column 2.</summary>
        public double M32;
        /// <summary>Row 3, column 3.</summary>
        public double M33;
        /// <summary>Row 3, column 4.</summary>
        public double M34;
        /// <summary>Row 4, column 1.</summary>
        public double M41;
        /// <summary>Row 4, column 2.</summary>
        public double M42;
        /// <summary>Row 4, column 3.</summary>
        public double M43;
        /// <summary>Row 4, column 4.</summary>
        public double M44;

        #endregion

        #region Static values

        /// <summary>
        /// The identity transform; each read gives a fresh copy.
        /// </summary>
        public static Matrix4 Identity
        {
            get
            {
                Matrix4 m = new Matrix4();
                m.M11 = 1.0;
                m.M22 = 1.0;
                m.M33 = 1.0;
                m.M44 = 1.0;
                return m;
            }
        }

        /// <summary>
        /// Rotation about an axis through a point, anticlockwise when looking down the axis
        /// towards the point.
        /// </summary>
        /// <param name="point">A point on the axis; it stays fixed.</param>
        /// <param name="axis">Direction of the axis (need not be unit length).</param>
        /// <param name="angleRadians">Angle in radians.</param>
        /// <returns>The transform.</returns>
        public static Matrix4 RotationAboutAxis(Vector3 point, Vector3 axis, double angleRadians)
        {
            Vector3 k = axis.GetNormalizedCopy();
            double c = Math.Cos(angleRadians);
            double s = Math.Sin(angleRadians);
            double t = 1.0 - c;

            // Rodrigues' formula: R = cI + s[k]x + (1 - c)kk^T.
            Matrix4 m = Identity;
            m.M11 = c + t * k.X * k.X;
            m.M12 = t * k.X * k.Y - s * k.Z;
            m.M13 = t * k.X * k.Z + s * k.Y;
            m.M21 = t * k.Y * k.X + s * k.Z;
            m.M22 = c + t * k.Y * k.Y;
            m.M23 = t * k.Y * k.Z - s * k.X;
            m.M31 = t * k.Z * k.X - s * k.Y;
            m.M32 = t * k.Z * k.Y + s * k.X;
            m.M33 = c + t * k.Z * k.Z;

            // The point on the axis must map to itself: translation = p - Rp.
            m.M14 = point.X - (m.M11 * point.X + m.M12 * point.Y + m.M13 * point.Z);
            m.M24 = point.Y - (m.M21 * point.X + m.M22 * point.Y + m.M23 * point.Z);
            m.M34 = point.Z - (m.M31 * point.X + m.M32 * point.Y + m.M33 * point.Z);
            return m;
        }

        /// <summary>
        /// Scaling about the origin by a factor per axis.
        /// </summary>
        /// <param name="scale">Factors along X, Y and Z.</param>
        /// <returns>The transform.</returns>
        public static Matrix4 ScaleMatrix(Vector3 scale)
        {
            Matrix4 m = Identity;
            m.M11 = scale.X;
            m.M22 = scale.Y;
            m.M33 = scale.Z;
            return m;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The rotation and scale part, the upper left 3x3 block.
        /// </summary>
        public Matrix3 Matrix3
        {
            get
            {
                return Matrix3.FromRows(M11, M12, M13, M21, M22, M23, M31, M32, M33);
            }
            set
            {
                M11 = value.M11; M12 = value.M12; M13 = value.M13;
                M21 = value.M21; M22 = value.M22; M23 = value.M23;
                M31 = value.M31; M32 = value.M32; M33 = value.M33;
            }
        }

        /// <summary>
        /// The first column (M11, M21, M31, M41): the image of the X axis.
        /// </summary>
        public Vector4 Column1
        {
            get { return new Vector4(M11, M21, M31, M41); }
        }

        /// <summary>
        /// The second column (M12, M22, M32, M42): the image of the Y axis.
        /// </summary>
        public Vector4 Column2
        {
            get { return new Vector4(M12, M22, M32, M42); }
        }

        #endregion

        #region Operators

        /// <summary>
        /// Transforms a point (taken with w = 1).
        /// </summary>
        public static Vector3 operator *(Matrix4 m, Vector3 v)
        {
            double x = m.M11 * v.X + m.M12 * v.Y + m.M13 * v.Z + m.M14;
            double y = m.M21 * v.X + m.M22 * v.Y + m.M23 * v.Z + m.M24;
            double z = m.M31 * v.X + m.M32 * v.Y + m.M33 * v.Z + m.M34;
            double w = m.M41 * v.X + m.M42 * v.Y + m.M43 * v.Z + m.M44;
            if (w != 1.0 && w != 0.0)
            {
                return new Vector3(x / w, y / w, z / w);
            }

            return new Vector3(x, y, z);
        }

        /// <summary>
        /// Transforms a point, written with the vector first; the result is the same as m * v.
        /// </summary>
        public static Vector3 operator *(Vector3 v, Matrix4 m)
        {
            return m * v;
        }

        #endregion
    }
}
