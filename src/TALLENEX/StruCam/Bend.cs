namespace TALLENEX.StruCam
{
    using System;
    using TALLENEX.Shared.Geometry;

    /// <summary>
    /// A bend line of a piece, on the web: the axis it bends about, the angle and the inside
    /// radius.
    /// </summary>
    [Serializable]
    public class Bend
    {
        #region Data

        // The axis ends are kept as numbers so that the piece serializes on its own.
        private double mAxisStartX;
        private double mAxisStartY;
        private double mAxisEndX;
        private double mAxisEndY;
        private double mBendAngle;
        private double? mBendRadius;

        #endregion

        #region Properties

        /// <summary>
        /// The start of the bend axis on the web face.
        /// </summary>
        public Vector2 BendAxisStart
        {
            get { return new Vector2(mAxisStartX, mAxisStartY); }
            set
            {
                mAxisStartX = value.X;
                mAxisStartY = value.Y;
            }
        }

        /// <summary>
        /// The end of the bend axis on the web face.
        /// </summary>
        public Vector2 BendAxisEnd
        {
            get { return new Vector2(mAxisEndX, mAxisEndY); }
            set
            {
                mAxisEndX = value.X;
                mAxisEndY = value.Y;
            }
        }

        /// <summary>
        /// The bend angle in degrees.
        /// </summary>
        public double BendAngle
        {
            get { return mBendAngle; }
            set { mBendAngle = value; }
        }

        /// <summary>
        /// The inside bend radius, or null when not given.
        /// </summary>
        public double? BendRadius
        {
            get { return mBendRadius; }
            set { mBendRadius = value; }
        }

        #endregion
    }
}
