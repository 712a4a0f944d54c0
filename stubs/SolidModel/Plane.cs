// Stand-in for the solid-modelling kernel's Plane (TALLENEX.Shared.Geometry.SolidModel): the flat
// surface of a face. (The renderer has a different, three-point Plane of its own.)
namespace TALLENEX.Shared.Geometry.SolidModel
{
    using System.Collections.Generic;

    /// <summary>
    /// The plane of the points p with Normal % p == Distance. Normal is a unit vector pointing out
    /// of the solid.
    /// </summary>
    public class Plane : Surface
    {
        private Vector3 mNormal;
        private double mDistance;

        /// <summary>
        /// The plane with the given normal at the given signed distance from the origin along it.
        /// </summary>
        public Plane(Vector3 normal, double distance)
        {
            double length = normal.Length();
            mNormal = normal.GetNormalizedCopy();
            mDistance = (length > 0.0) ? distance / length : distance;
        }

        /// <summary>
        /// The plane through a point with the given normal.
        /// </summary>
        public Plane(Vector3 point, Vector3 normal)
        {
            mNormal = normal.GetNormalizedCopy();
            mDistance = mNormal % point;
        }

        public Vector3 Normal
        {
            get { return mNormal; }
        }

        public double Distance
        {
            get { return mDistance; }
        }

        internal override Vector3 NormalAt(Vector3 point)
        {
            return mNormal;
        }

        internal override void Reverse()
        {
            mNormal = -mNormal;
            mDistance = -mDistance;
        }

        /// <summary>
        /// Coordinates in the plane along two axes u and v with u x v along the normal, so a
        /// boundary anticlockwise about the normal stays anticlockwise.
        /// </summary>
        internal override List<Vector2> Flatten(List<Vector3> points)
        {
            Vector3 u = Vectors.AnyPerpendicular(mNormal);
            Vector3 v = Vectors.Cross(mNormal, u);
            List<Vector2> flat = new List<Vector2>(points.Count);
            foreach (Vector3 p in points)
            {
                flat.Add(new Vector2(p % u, p % v));
            }
            return flat;
        }
    }
}
