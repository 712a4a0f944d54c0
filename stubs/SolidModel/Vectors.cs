// Part of the stand-in for the solid-modelling kernel (TALLENEX.Shared.Geometry.SolidModel): the
// few vector operations the kernel's own code needs beyond those Vector3 offers.
namespace TALLENEX.Shared.Geometry.SolidModel
{
    using System;

    /// <summary>
    /// Cross products, polygon normals and perpendiculars used inside the kernel stand-in and the
    /// renderer stand-in.
    /// </summary>
    internal static class Vectors
    {
        /// <summary>
        /// Right-handed cross product a x b.
        /// </summary>
        internal static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3((a.Y * b.Z) - (a.Z * b.Y), (a.Z * b.X) - (a.X * b.Z), (a.X * b.Y) - (a.Y * b.X));
        }

        /// <summary>
        /// Newell's normal of a closed polygon: its direction follows the winding (anticlockwise
        /// about the result) and its length is twice the enclosed area.
        /// </summary>
        internal static Vector3 PolygonNormal(System.Collections.Generic.IList<Vector3> points)
        {
            Vector3 n = Vector3.Zero;
            for (int i = 0; i < points.Count; i++)
            {
                Vector3 a = points[i];
                Vector3 b = points[(i + 1) % points.Count];
                n.X += (a.Y - b.Y) * (a.Z + b.Z);
                n.Y += (a.Z - b.Z) * (a.X + b.X);
                n.Z += (a.X - b.X) * (a.Y + b.Y);
            }
            return n;
        }

        /// <summary>
        /// A unit vector at right angles to the given non-zero vector.
        /// </summary>
        internal static Vector3 AnyPerpendicular(Vector3 v)
        {
            Vector3 other = (Math.Abs(v.X) < 0.9 * v.Length()) ? Vector3.XAxis : Vector3.YAxis;
            return Cross(v, other).GetNormalizedCopy();
        }
    }
}
