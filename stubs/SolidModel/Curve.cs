// Stand-in for the solid-modelling kernel's curves (TALLENEX.Shared.Geometry.SolidModel): the
// Curve base that an Edge carries and the circular Arc.
namespace TALLENEX.Shared.Geometry.SolidModel
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The shape an edge follows between its two vertices.
    /// </summary>
    public abstract class Curve
    {
        /// <summary>
        /// Points along the curve from start to end, both included.
        /// </summary>
        internal abstract List<Vector3> GetPoints(Vector3 start, Vector3 end);

        /// <summary>
        /// The same curve moved by an offset.
        /// </summary>
        internal abstract Curve Translated(Vector3 offset);
    }

    /// <summary>
    /// A circular arc about a centre. An edge that carries it runs anticlockwise about the axis
    /// (right-hand rule) from its start vertex to its end vertex; when they coincide the edge is the
    /// whole circle.
    /// </summary>
    public class Arc : Curve
    {
        /// <summary>
        /// Largest angle one straight step of the arc's polygon may turn through: 10 degrees.
        /// </summary>
        private const double msMaxStepAngle = Math.PI / 18.0;

        private Vector3 mCentre;
        private Vector3 mAxis;
        private double mRadius;

        /// <summary>
        /// Creates an arc about centre, turning anticlockwise about axis, of the given radius.
        /// </summary>
        public Arc(Vector3 centre, Vector3 axis, double radius)
        {
            mCentre = centre;
            mAxis = axis.GetNormalizedCopy();
            mRadius = radius;
        }

        internal Vector3 Centre
        {
            get { return mCentre; }
        }

        internal Vector3 Axis
        {
            get { return mAxis; }
        }

        internal double Radius
        {
            get { return mRadius; }
        }

        /// <summary>
        /// The angle turned from start to end, in (0, 2 pi]: a start equal to the end gives a full
        /// circle.
        /// </summary>
        internal double SweepAngle(Vector3 start, Vector3 end)
        {
            Vector3 u;
            Vector3 v;
            GetFrame(start, out u, out v);
            Vector3 e = end - mCentre;
            double angle = Math.Atan2(e % v, e % u);
            if (angle <= 1e-9)
            {
                angle += 2.0 * Math.PI;
            }
            return angle;
        }

        internal override List<Vector3> GetPoints(Vector3 start, Vector3 end)
        {
            Vector3 u;
            Vector3 v;
            GetFrame(start, out u, out v);
            double sweep = SweepAngle(start, end);
            int steps = Math.Max(2, (int)Math.Ceiling(sweep / msMaxStepAngle));
            List<Vector3> points = new List<Vector3>(steps + 1);
            points.Add(start);
            for (int i = 1; i < steps; i++)
            {
                double t = sweep * i / steps;
                points.Add(mCentre + (u * (Math.Cos(t) * mRadius)) + (v * (Math.Sin(t) * mRadius)));
            }
            points.Add(end);
            return points;
        }

        internal override Curve Translated(Vector3 offset)
        {
            return new Arc(mCentre + offset, mAxis, mRadius);
        }

        /// <summary>
        /// Unit vectors in the arc's plane: u towards the start point and v a quarter turn on.
        /// </summary>
        private void GetFrame(Vector3 start, out Vector3 u, out Vector3 v)
        {
            Vector3 d = start - mCentre;
            // Only the part of the start offset in the arc's plane counts.
            d = d - (mAxis * (d % mAxis));
            u = d.GetNormalizedCopy();
            v = Vectors.Cross(mAxis, u);
        }
    }
}
