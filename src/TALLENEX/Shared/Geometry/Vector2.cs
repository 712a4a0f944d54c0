namespace TALLENEX.Shared.Geometry
{
    using System;
    using System.Drawing;

    /// <summary>
    /// A 2D vector or point in double precision. It is a mutable value type: X and Y are fields
    /// and may be set one at a time.
    /// </summary>
    public struct Vector2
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

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a vector from its components.
        /// </summary>
        /// <param name="x">X component.</param>
        /// <param name="y">Y component.</param>
        public Vector2(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Creates a copy of another vector.
        /// </summary>
        /// <param name="copy">Vector to copy.</param>
        public Vector2(Vector2 copy)
        {
            X = copy.X;
            Y = copy.Y;
        }

        #endregion

        #region Static values

        /// <summary>
        /// The zero vector (0, 0).
        /// </summary>
        public static Vector2 Zero
        {
            get { return new Vector2(0.0, 0.0); }
        }

        /// <summary>
        /// The unit X axis (1, 0).
        /// </summary>
        public static Vector2 XAxis
        {
            get { return new Vector2(1.0, 0.0); }
        }

        /// <summary>
        /// The unit Y axis (0, 1).
        /// </summary>
        public static Vector2 YAxis
        {
            get { return new Vector2(0.0, 1.0); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Length of the vector.
        /// </summary>
        /// <returns>The Euclidean length.</returns>
        public double Length()
        {
            return Math.Sqrt(X * X + Y * Y);
        }

        /// <summary>
        /// Squared length of the vector, which avoids the square root.
        /// </summary>
        /// <returns>X*X + Y*Y.</returns>
        public double LengthSquared()
        {
            return X * X + Y * Y;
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
            return true;
        }

        /// <summary>
        /// Returns a unit-length copy of this vector; a zero vector gives a zero vector.
        /// </summary>
        /// <returns>The normalized copy.</returns>
        public Vector2 GetNormalizedCopy()
        {
            Vector2 copy = this;
            copy.Normalize();
            return copy;
        }

        /// <summary>
        /// Distance from this point to another point.
        /// </summary>
        /// <param name="point">The other point.</param>
        /// <returns>The distance between the two.</returns>
        public double DistanceToPoint(Vector2 point)
        {
            return (point - this).Length();
        }

        /// <summary>
        /// Unsigned angle between this vector and another one, in degrees (0 to 180).
        /// </summary>
        /// <param name="vector">The other vector.</param>
        /// <returns>The angle in degrees; 0 when either vector has zero length.</returns>
        public double AngleWithVector(Vector2 vector)
        {
            double lengths = Length() * vector.Length();
            if (lengths == 0.0)
            {
                return 0.0;
            }

            // Rounding can take the cosine just outside [-1, 1], where Acos gives NaN.
            double cosine = Math.Max(-1.0, Math.Min(1.0, (this % vector) / lengths));
            return Math.Acos(cosine) * 180.0 / Math.PI;
        }

        /// <summary>
        /// Equal when both components are exactly equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is Vector2 && this == (Vector2)obj;
        }

        /// <summary>
        /// Hash code from both components.
        /// </summary>
        public override int GetHashCode()
        {
            return X.GetHashCode() ^ (Y.GetHashCode() * 397);
        }

        /// <summary>
        /// The components as "X, Y".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}, {1}", X, Y);
        }

        #endregion

        #region Operators

        /// <summary>
        /// Component-wise sum.
        /// </summary>
        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.X + b.X, a.Y + b.Y);
        }

        /// <summary>
        /// Component-wise difference.
        /// </summary>
        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.X - b.X, a.Y - b.Y);
        }

        /// <summary>
        /// Negation.
        /// </summary>
        public static Vector2 operator -(Vector2 a)
        {
            return new Vector2(-a.X, -a.Y);
        }

        /// <summary>
        /// Scaling by a number.
        /// </summary>
        public static Vector2 operator *(Vector2 a, double s)
        {
            return new Vector2(a.X * s, a.Y * s);
        }

        /// <summary>
        /// Scaling by a number.
        /// </summary>
        public static Vector2 operator *(double s, Vector2 a)
        {
            return new Vector2(a.X * s, a.Y * s);
        }

        /// <summary>
        /// Division by a number.
        /// </summary>
        public static Vector2 operator /(Vector2 a, double s)
        {
            return new Vector2(a.X / s, a.Y / s);
        }

        /// <summary>
        /// Dot product.
        /// </summary>
        public static double operator %(Vector2 a, Vector2 b)
        {
            return a.X * b.X + a.Y * b.Y;
        }

        /// <summary>
        /// 2D cross product (the Z component of the 3D cross product): positive when b lies
        /// anticlockwise of a.
        /// </summary>
        public static double operator *(Vector2 a, Vector2 b)
        {
            return a.X * b.Y - a.Y * b.X;
        }

        /// <summary>
        /// Exact equality of both components.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b)
        {
            return a.X == b.X && a.Y == b.Y;
        }

        /// <summary>
        /// Inequality of either component.
        /// </summary>
        public static bool operator !=(Vector2 a, Vector2 b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Converts to a single precision drawing point.
        /// </summary>
        public static implicit operator PointF(Vector2 v)
        {
            return new PointF((float)v.X, (float)v.Y);
        }

        /// <summary>
        /// Converts from a drawing point.
        /// </summary>
        public static implicit operator Vector2(PointF p)
        {
            return new Vector2(p.X, p.Y);
        }

        #endregion
    }
}
