namespace TALLENEX.Shared.Geometry
{
    using System;

    /// <summary>
    /// An axis-aligned 3D bounding box. A box made with the parameterless constructor is empty
    /// (its minimum above its maximum) until it is expanded.
    /// </summary>
    public class Box
    {
        #region Data

        private Vector3 mMinPoint;
        private Vector3 mMaxPoint;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an empty box, which the first <see cref="Expand"/> sets to the box given.
        /// </summary>
        public Box()
        {
            mMinPoint = new Vector3(double.PositiveInfinity, double.PositiveInfinity, double.PositiveInfinity);
            mMaxPoint = new Vector3(double.NegativeInfinity, double.NegativeInfinity, double.NegativeInfinity);
        }

        /// <summary>
        /// Creates a box from its corners.
        /// </summary>
        /// <param name="minPoint">Lowest corner.</param>
        /// <param name="maxPoint">Highest corner.</param>
        public Box(Vector3 minPoint, Vector3 maxPoint)
        {
            mMinPoint = minPoint;
            mMaxPoint = maxPoint;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Lowest corner.
        /// </summary>
        public Vector3 MinPoint
        {
            get { return mMinPoint; }
            set { mMinPoint = value; }
        }

        /// <summary>
        /// Highest corner.
        /// </summary>
        public Vector3 MaxPoint
        {
            get { return mMaxPoint; }
            set { mMaxPoint = value; }
        }

        /// <summary>
        /// Centre of the box.
        /// </summary>
        public Vector3 Centre
        {
            get { return (mMinPoint + mMaxPoint) * 0.5; }
        }

        /// <summary>
        /// Whether the box holds no point at all.
        /// </summary>
        private bool IsEmpty
        {
            get { return mMinPoint.X > mMaxPoint.X || mMinPoint.Y > mMaxPoint.Y || mMinPoint.Z > mMaxPoint.Z; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Grows this box in place so that it also holds another box.
        /// </summary>
        /// <param name="box">The box to take in; an empty box changes nothing.</param>
        public void Expand(Box box)
        {
            if (box == null || box.IsEmpty)
            {
                return;
            }

            mMinPoint = new Vector3(Math.Min(mMinPoint.X, box.mMinPoint.X), Math.Min(mMinPoint.Y, box.mMinPoint.Y), Math.Min(mMinPoint.Z, box.mMinPoint.Z));
            mMaxPoint = new Vector3(Math.Max(mMaxPoint.X, box.mMaxPoint.X), Math.Max(mMaxPoint.Y, box.mMaxPoint.Y), Math.Max(mMaxPoint.Z, box.mMaxPoint.Z));
        }

        /// <summary>
        /// The axis-aligned box around the eight transformed corners of this box.
        /// </summary>
        /// <param name="transform">The transform to apply.</param>
        /// <returns>A new box; an empty box stays empty.</returns>
        public Box GetTransformedBox(Matrix4 transform)
        {
            Box result = new Box();
            if (IsEmpty)
            {
                return result;
            }

            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3(
                    (i & 1) == 0 ? mMinPoint.X : mMaxPoint.X,
                    (i & 2) == 0 ? mMinPoint.Y : mMaxPoint.Y,
                    (i & 4) == 0 ? mMinPoint.Z : mMaxPoint.Z);
                Vector3 p = transform * corner;
                result.Expand(new Box(p, p));
            }

            return result;
        }

        #endregion
    }
}
