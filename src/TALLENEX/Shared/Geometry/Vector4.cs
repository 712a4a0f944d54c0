namespace TALLENEX.Shared.Geometry
{
    using System;

    /// <summary>
    /// A four-component vector: a row or column of a <see cref="Matrix4"/>.
    /// </summary>
    public struct Vector4
    {
        #region Data

        /// <summary>First component.</summary>
        public double X;
        /// <summary>Second component.</summary>
        public double Y;
        /// <summary>Third component.</summary>
        public double Z;
        /// <summary>Fourth component.</summary>
        public double W;

        #endregion

        /// <summary>
        /// Creates a vector from its components.
        /// </summary>
        public Vector4(double x, double y, double z, double w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }

        /// <summary>
        /// Component by index: 0 is X, 1 is Y, 2 is Z and 3 is W.
        /// </summary>
        /// <param name="index">Index from 0 to 3.</param>
        public double this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return X;
                    case 1: return Y;
                    case 2: return Z;
                    case 3: return W;
                    default: throw new ArgumentOutOfRangeException("index");
                }
            }
        }
    }
}
