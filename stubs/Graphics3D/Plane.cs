// Stand-in for the 3D renderer's Plane (TALLENEX.Shared.Graphics3D): a plane through three points
// that rays can be intersected with. (The solid-modelling kernel has a different Plane.)
namespace TALLENEX.Shared.Graphics3D
{
    using System;
    using TALLENEX.Shared.Geometry;

    /// <summary>
    /// The plane through three points, with its normal along (p2 - p1) x (p3 - p1).
    /// </summary>
    public class Plane
    {
        private Vector3 mPoint;
        private Vector3 mNormal;

        public Plane(Vector3 p1, Vector3 p2, Vector3 p3)
        {
            mPoint = p1;
            Vector3 a = p2 - p1;
            Vector3 b = p3 - p1;
            mNormal = new Vector3((a.Y * b.Z) - (a.Z * b.Y), (a.Z * b.X) - (a.X * b.Z), (a.X * b.Y) - (a.Y * b.X));
            mNormal.Normalize();
        }

        /// <summary>
        /// Where the line of the ray meets the plane: the point, and the signed distance to it
        /// along the ray in units of the ray direction's length. Returns false when the ray runs
        /// parallel to the plane or the three points were in line.
        /// </summary>
        public bool GetIntersection(Ray ray, out Vector3 point, out double distance)
        {
            point = Vector3.Zero;
            distance = 0.0;
            double along = mNormal % ray.Direction;
            if (mNormal.Length() == 0.0 || Math.Abs(along) < 1e-12)
            {
                return false;
            }
            distance = (mNormal % (mPoint - ray.Origin)) / along;
            point = ray.Origin + (ray.Direction * distance);
            return true;
        }
    }
}
