namespace TALLENEX.Shared.Geometry
{
    using System;

    /// <summary>
    /// A half line from an origin along a direction. Points on it are Origin + t * Direction for
    /// t &gt;= 0.
    /// </summary>
    public struct Ray
    {
        #region Data

        private Vector3 mOrigin;
        private Vector3 mDirection;

        #endregion

        /// <summary>
        /// Creates a ray.
        /// </summary>
        /// <param name="origin">Start point.</param>
        /// <param name="direction">Direction; distances are measured in multiples of its length.</param>
        public Ray(Vector3 origin, Vector3 direction)
        {
            mOrigin = origin;
            mDirection = direction;
        }

        #region Properties

        /// <summary>
        /// Start point.
        /// </summary>
        public Vector3 Origin
        {
            get { return mOrigin; }
        }

        /// <summary>
        /// Direction.
        /// </summary>
        public Vector3 Direction
        {
            get { return mDirection; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Whether the ray meets a box (slab test). Boxes that are flat in one axis, such as the
        /// bounds of a planar face, are hit too.
        /// </summary>
        /// <param name="box">The box.</param>
        /// <param name="distance">The parameter t where the ray enters the box, or 0 when the
        /// origin is already inside it.</param>
        /// <returns>True when the ray meets the box at some t &gt;= 0.</returns>
        public bool Intersects(Box box, out double distance)
        {
            distance = 0.0;
            double tNear = double.NegativeInfinity;
            double tFar = double.PositiveInfinity;

            double[] origin = { mOrigin.X, mOrigin.Y, mOrigin.Z };
            double[] direction = { mDirection.X, mDirection.Y, mDirection.Z };
            double[] min = { box.MinPoint.X, box.MinPoint.Y, box.MinPoint.Z };
            double[] max = { box.MaxPoint.X, box.MaxPoint.Y, box.MaxPoint.Z };

            for (int axis = 0; axis < 3; axis++)
            {
                if (direction[axis] == 0.0)
                {
                    // Parallel to this slab: the origin must already lie between its planes.
                    if (origin[axis] < min[axis] || origin[axis] > max[axis])
                    {
                        return false;
                    }
                }
                else
                {
                    double t1 = (min[axis] - origin[axis]) / direction[axis];
                    double t2 = (max[axis] - origin[axis]) / direction[axis];
                    tNear = Math.Max(tNear, Math.Min(t1, t2));
                    tFar = Math.Min(tFar, Math.Max(t1, t2));
                }
            }

            if (tNear > tFar || tFar < 0.0)
            {
                return false;
            }

            distance = Math.Max(tNear, 0.0);
            return true;
        }

        #endregion
    }
}
