namespace TALLENEX.StruCam
{
    using System;

    /// <summary>
    /// A pair of numbers held by reference: a point (X, Y) on a face, or a bevel (angle in
    /// degrees, depth). It is a class so that a point held by a profile or split line can be moved
    /// in place through its X and Y.
    /// </summary>
    [Serializable]
    public class Pair
    {
        #region Data

        private double mX;
        private double mY;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the pair (0, 0).
        /// </summary>
        public Pair()
        {
        }

        /// <summary>
        /// Creates the pair (x, y).
        /// </summary>
        public Pair(double x, double y)
        {
            mX = x;
            mY = y;
        }

        /// <summary>
        /// Creates a copy of another pair.
        /// </summary>
        public Pair(Pair copy)
        {
            mX = copy.mX;
            mY = copy.mY;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The first value: X of a point, or the angle of a bevel.
        /// </summary>
        public double X
        {
            get { return mX; }
            set { mX = value; }
        }

        /// <summary>
        /// The second value: Y of a point, or the depth of a bevel.
        /// </summary>
        public double Y
        {
            get { return mY; }
            set { mY = value; }
        }

        /// <summary>
        /// The distance of the point from the origin.
        /// </summary>
        public double Length
        {
            get { return Math.Sqrt(mX * mX + mY * mY); }
        }

        #endregion

        #region Operators

        /// <summary>
        /// The vector from b to a, as a new pair.
        /// </summary>
        public static Pair operator -(Pair a, Pair b)
        {
            return new Pair(a.mX - b.mX, a.mY - b.mY);
        }

        /// <summary>
        /// The sum of two pairs, as a new pair.
        /// </summary>
        public static Pair operator +(Pair a, Pair b)
        {
            return new Pair(a.mX + b.mX, a.mY + b.mY);
        }

        #endregion

        public override string ToString()
        {
            return String.Format("({0}, {1})", mX, mY);
        }
    }
}
