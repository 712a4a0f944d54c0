/*
 * Holds one bevel as an angle in degrees plus a depth, where the sign of the angle encodes the
 * side: positive is nearside, negative is farside and zero means no bevel.
 */
namespace TALLENEX.Applications.Cam.Geometry
{
    using System;

    /// <summary>
    /// Represents a bevel on an edge.
    /// </summary>
    public class Bevel2D
    {
        private double mAngleDegrees;
        private double mDepth;
        /// <summary>
        /// Set only through the constructor; Clone carries it over.
        /// </summary>
        private bool mIsGeneratedByInternalPlateIntersection = false;

        public Bevel2D()
        {
            mAngleDegrees = 0.0;
            mDepth = 0.0;
        }

        public Bevel2D(double angleDegrees, double depth, bool isGeneratedByInternalPlateIntersection = false)
        {
            mAngleDegrees = angleDegrees;
            mDepth = depth;
            mIsGeneratedByInternalPlateIntersection = isGeneratedByInternalPlateIntersection;
        }

        public double AngleDegrees
        {
            get { return mAngleDegrees; }
            set { mAngleDegrees = value; }
        }

        public bool IsGeneratedByInternalPlateIntersection
        {
            get { return mIsGeneratedByInternalPlateIntersection; }
        }

        public double AngleRadians
        {
            get { return mAngleDegrees * Math.PI / 180.0; }
            set { mAngleDegrees = value * 180.0 / Math.PI; }
        }

        public double Depth
        {
            get { return mDepth; }
            set { mDepth = value; }
        }

        /// <summary>
        /// IsOnNearside, IsOnFarside and IsValid agree with each other: every non-zero angle is on
        /// exactly one side.
        /// </summary>
        public bool IsOnNearside
        {
            get { return mAngleDegrees > 0.0; }
        }

        public bool IsOnFarside
        {
            get { return mAngleDegrees < 0.0; }
        }

        public bool IsValid
        {
            get { return !(mAngleDegrees == 0.0); }
        }

        public Bevel2D Clone()
        {
            return new Bevel2D(mAngleDegrees, mDepth, mIsGeneratedByInternalPlateIntersection);
        }

        /// <summary>
        /// Moves the bevel to the opposite face: the angle sign flips and the depth is measured
        /// from the other side, e.g. plate depth 20 and depth 5 become depth 15. A zero-angle bevel
        /// is left as it is.
        /// </summary>
        public void FlipSides(double plateDepth)
        {
            if (IsValid)
            {
                mAngleDegrees = -mAngleDegrees;
                mDepth = plateDepth - mDepth;
            }
        }
    }
}
