namespace TALLENEX.Shared.Geometry
{
    using System;

    /// <summary>
    /// A 3D vector or point in double precision. It is a mutable value type: X, Y and Z are
    /// fields and may be set one at a time.
    /// </summary>
    public struct Vector3
    {
        #region Data

        /// <summary>
        /// X component.
        /// </summary>
        public double X;

        /// <summary>
        /// Y component.
        /// </summary>
        public double Y;

        /// <summary>
        /// Z component.
        /// </summary>
        public double Z;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a vector from its components.
        /// </summary>
        /// <param name="x">X component.</param>
        /// <param name="y">Y component.</param>
        /// <param name="z">Z component.</param>
        public Vector3(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        #endregion

        #region Static values

        /// <summary>
        /// The zero vector.
        /// </summary>
        public static Vector3 Zero
        {
            get { return new Vector3(0.0, 0.0, 0.0); }
        }

        /// <summary>
        /// The unit X axis.
        /// </summary>
        public static Vector3 XAxis
        {
            get { return new Vector3(1.0, 0.0, 0.0); }
        }

        /// <summary>
        /// The unit Y axis.
        /// </summary>
        public static Vector3 YAxis
        {
            get { return new Vector3(0.0, 1.0, 0.0); }
        }

        /// <summary>
        /// The unit Z axis.
        /// </summary>
        public static Vector3 ZAxis
        {
            get { return new Vector3(0.0, 0.0, 1.0); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Length of the vector.
        /// </summary>
        /// <returns>The Euclidean length.</returns>
        public double Length()
        {
            return Math.Sqrt(X * X + Y * Y + Z * Z);
        }

        /// <summary>
        /// Scales this vector to unit length in place.
        /// </summary>
        /// <returns>False, leaving the vector unchanged, when it has zero length.</returns>
        public bool Normalize()
        {
            double length = Length();
            if (length == 0.0)
            {
                return false;
            }

            X /= length;
            Y /= length;
            Z /= length;
            return true;
        }

        /// <summary>
        /// Returns a unit-length copy of this vector; a zero vector gives a zero vector.
        /// </summary>
        /// <returns>The normalized copy.</returns>
        public Vector3 GetNormalizedCopy()
        {
            Vector3 copy = this;
            copy.Normalize();
            return copy;
        }

        /// <summary>
        /// Equal when all components are exactly equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is Vector3 && this == (Vector3)obj;
        }

        /// <summary>
        /// Hash code from all components.
        /// </summary>
        public override int GetHashCode()
        {
            return X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919);
        }

        #endregion

        #region Operators

        /// <summary>
        /// Component-wise sum.
        /// </summary>
        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        /// <summary>
        /// Component-wise difference.
        /// </summary>
        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        /// <summary>
        /// Negation.
        /// </summary>
        public static Vector3 operator -(Vector3 a)
        {
            return new Vector3(-a.X, -a.Y, -a.Z);
        }

        /// <summary>
        /// Scaling by a number.
        /// </summary>
        public static Vector3 operator *(Vector3 a, double s)
        {
            return new Vector3(a.X * s, a.Y * s, a.Z * s);
        }

        /// <summary>
        /// Scaling by a number.
        /// </summary>
        public static Vector3 operator *(double s, Vector3 a)
        {
            return new Vector3(a.X * s, a.Y * s, a.Z * s);
        }

        /// <summary>
        /// Division by a number.
        /// </summary>
        public static Vector3 operator /(Vector3 a, double s)
        {
            return new Vector3(a.X / s, a.Y / s, a.Z / s);
        }

        /// <summary>
        /// Dot product.
        /// </summary>
        public static double operator %(Vector3 a, Vector3 b)
        {
            return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        }

        /// <summary>
        /// Exact equality of all components.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            return a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        }

        /// <summary>
        /// Inequality of any component.
        /// </summary>
        public static bool operator !=(Vector3 a, Vector3 b)
        {
            return !(a == b);
        }

        #endregion
    }
}
