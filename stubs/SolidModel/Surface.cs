// Stand-in for the solid-modelling kernel's surfaces (TALLENEX.Shared.Geometry.SolidModel): the
// Surface base that a Face lies on and the curved surfaces the stand-in's sweeps and drills make.
// Plane, the flat surface, is in Plane.cs.
namespace TALLENEX.Shared.Geometry.SolidModel
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The surface a face lies on. Each surface knows its outward normal and how to lay a face's
    /// boundary out flat for tessellation.
    /// </summary>
    public abstract class Surface
    {
        /// <summary>
        /// The unit normal at a point on the surface, pointing out of the solid.
        /// </summary>
        internal abstract Vector3 NormalAt(Vector3 point);

        /// <summary>
        /// Turns the surface inside out, so its normals point the other way.
        /// </summary>
        internal abstract void Reverse();

        /// <summary>
        /// Lays a closed boundary polygon lying on the surface out flat, one 2D point per 3D point,
        /// keeping lengths along the surface close to their 3D values.
        /// </summary>
        internal abstract List<Vector2> Flatten(List<Vector3> points);
    }

    /// <summary>
    /// A surface of revolution about an axis: the base of the cylinder and cone.
    /// </summary>
    internal abstract class SurfaceOfRevolution : Surface
    {
        private Vector3 mAxisPoint;
        private Vector3 mAxis;
        private bool mOutward;

        /// <summary>
        /// A surface about the axis through axisPoint. With outward true the normals point away
        /// from the axis, as on a bar; with false they point towards it, as in a hole.
        /// </summary>
        protected SurfaceOfRevolution(Vector3 axisPoint, Vector3 axis, bool outward)
        {
            mAxisPoint = axisPoint;
            mAxis = axis.GetNormalizedCopy();
            mOutward = outward;
        }

        internal Vector3 AxisPoint
        {
            get { return mAxisPoint; }
        }

        internal Vector3 Axis
        {
            get { return mAxis; }
        }

        /// <summary>
        /// The radius of the surface at a height along the axis from AxisPoint.
        /// </summary>
        internal abstract double RadiusAt(double height);

        /// <summary>
        /// How fast the radius grows per unit of height.
        /// </summary>
        internal abstract double Slope { get; }

        internal override Vector3 NormalAt(Vector3 point)
        {
            Vector3 d = point - mAxisPoint;
            Vector3 radial = (d - (mAxis * (d % mAxis))).GetNormalizedCopy();
            // A cone's normal leans back along the axis as the radius grows.
            Vector3 n = (radial - (mAxis * Slope)).GetNormalizedCopy();
            return mOutward ? n : -n;
        }

        internal override void Reverse()
        {
            mOutward = !mOutward;
        }

        /// <summary>
        /// Unrolls the boundary: the angle about the axis times a mean radius across, the height
        /// along the axis up. Angles are followed round the polygon so they do not jump at the
        /// half turn.
        /// </summary>
        internal override List<Vector2> Flatten(List<Vector3> points)
        {
            Vector3 u = Vectors.AnyPerpendicular(mAxis);
            Vector3 v = Vectors.Cross(mAxis, u);
            List<Vector2> flat = new List<Vector2>(points.Count);
            double radiusSum = 0.0;
            List<double> heights = new List<double>(points.Count);
            List<double> angles = new List<double>(points.Count);
            double previous = 0.0;
            for (int i = 0; i < points.Count; i++)
            {
                Vector3 d = points[i] - mAxisPoint;
                double height = d % mAxis;
                double angle = Math.Atan2(d % v, d % u);
                if (i > 0)
                {
                    while (angle - previous > Math.PI)
                    {
                        angle -= 2.0 * Math.PI;
                    }
                    while (angle - previous < -Math.PI)
                    {
                        angle += 2.0 * Math.PI;
                    }
                }
                previous = angle;
                heights.Add(height);
                angles.Add(angle);
                radiusSum += RadiusAt(height);
            }
            double meanRadius = (points.Count > 0) ? radiusSum / points.Count : 0.0;
            for (int i = 0; i < points.Count; i++)
            {
                flat.Add(new Vector2(angles[i] * meanRadius, heights[i]));
            }
            return flat;
        }
    }

    /// <summary>
    /// A cylinder about an axis, such as the side of a swept arc or of a drilled hole.
    /// </summary>
    internal class CylindricalSurface : SurfaceOfRevolution
    {
        private double mRadius;

        /// <summary>
        /// A cylinder of the given radius about the axis through axisPoint.
        /// </summary>
        public CylindricalSurface(Vector3 axisPoint, Vector3 axis, double radius, bool outward)
            : base(axisPoint, axis, outward)
        {
            mRadius = radius;
        }

        internal override double RadiusAt(double height)
        {
            return mRadius;
        }

        internal override double Slope
        {
            get { return 0.0; }
        }
    }

    /// <summary>
    /// A cone about an axis, such as a countersink or a bevelled arc: its radius changes evenly
    /// along the axis.
    /// </summary>
    internal class ConicalSurface : SurfaceOfRevolution
    {
        private double mBaseRadius;
        private double mSlope;

        /// <summary>
        /// A cone whose radius is baseRadius at axisPoint and topRadius at height along the axis.
        /// </summary>
        public ConicalSurface(Vector3 axisPoint, Vector3 axis, double baseRadius, double topRadius, double height, bool outward)
            : base(axisPoint, axis, outward)
        {
            mBaseRadius = baseRadius;
            mSlope = (topRadius - baseRadius) / height;
        }

        internal override double RadiusAt(double height)
        {
            return mBaseRadius + (mSlope * height);
        }

        internal override double Slope
        {
            get { return mSlope; }
        }
    }
}
