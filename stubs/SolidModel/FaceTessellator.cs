// Part of the stand-in for the solid-modelling kernel (TALLENEX.Shared.Geometry.SolidModel): turns
// a face into triangles and a solid's edges into line segments, for the renderer stand-in's
// RenderableSolid.
namespace TALLENEX.Shared.Geometry.SolidModel
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Triangulates faces by laying each boundary out flat on its surface, joining the holes to the
    /// outer boundary and clipping ears off the resulting polygon.
    /// </summary>
    internal static class FaceTessellator
    {
        /// <summary>
        /// Appends the triangles of a face: their corners to positions and, three per triangle, the
        /// corner numbers to indices. Each triangle runs anticlockwise about the face's outward
        /// normal. A boundary that cannot be clipped fully leaves the rest of it untriangulated.
        /// </summary>
        internal static void Tessellate(Face face, List<Vector3> positions, List<uint> indices)
        {
            List<Vector3> points3 = new List<Vector3>();
            List<Vector2> points2 = new List<Vector2>();
            List<List<int>> loops = new List<List<int>>();
            foreach (Loop loop in face.LoopList)
            {
                List<Vector3> boundary = RemoveRepeats(loop.GetLoopFacets());
                if (boundary.Count < 3)
                {
                    continue;
                }
                List<Vector2> flat = face.Surface.Flatten(boundary);
                List<int> ring = new List<int>();
                for (int i = 0; i < boundary.Count; i++)
                {
                    ring.Add(points3.Count);
                    points3.Add(boundary[i]);
                    points2.Add(flat[i]);
                }
                loops.Add(ring);
            }
            if (loops.Count == 0)
            {
                return;
            }

            // The outer boundary must run anticlockwise in the flat layout and the holes
            // clockwise.
            for (int i = 0; i < loops.Count; i++)
            {
                double area = SignedArea(points2, loops[i]);
                if ((i == 0 && area < 0.0) || (i > 0 && area > 0.0))
                {
                    loops[i].Reverse();
                }
            }

            List<int> polygon = loops[0];
            List<List<int>> holes = loops.GetRange(1, loops.Count - 1);
            holes.Sort((a, b) => MaxU(points2, b).CompareTo(MaxU(points2, a)));
            for (int h = 0; h < holes.Count; h++)
            {
                polygon = Bridge(points2, polygon, holes[h], holes.GetRange(h + 1, holes.Count - h - 1));
            }

            // On a curved surface long, thin triangles would cut through it, so each step takes
            // the ear with the shortest new side; a flat face is exact whatever the ears.
            List<int[]> triangles = ClipEars(points2, polygon, !(face.Surface is Plane));
            uint first = (uint)positions.Count;
            positions.AddRange(points3);
            foreach (int[] t in triangles)
            {
                Vector3 a = points3[t[0]];
                Vector3 b = points3[t[1]];
                Vector3 c = points3[t[2]];
                Vector3 n = Vectors.Cross(b - a, c - a);
                Vector3 outward = face.Surface.NormalAt((a + b + c) / 3.0);
                bool flip = (n % outward) < 0.0;
                indices.Add(first + (uint)t[0]);
                indices.Add(first + (uint)(flip ? t[2] : t[1]));
                indices.Add(first + (uint)(flip ? t[1] : t[2]));
            }
        }

        /// <summary>
        /// Appends every edge of the solid once, as line segments: each segment adds its two ends
        /// to lineVertices.
        /// </summary>
        internal static void AddEdges(BrepSolid solid, List<Vector3> lineVertices)
        {
            HashSet<Edge> done = new HashSet<Edge>();
            foreach (Face face in solid.FaceList)
            {
                foreach (Loop loop in face.LoopList)
                {
                    foreach (Coedge coedge in loop.CoedgeList)
                    {
                        if (!done.Add(coedge.Edge))
                        {
                            continue;
                        }
                        List<Vector3> points = coedge.Edge.GetPoints(true);
                        for (int i = 0; i < points.Count - 1; i++)
                        {
                            if (points[i] != points[i + 1])
                            {
                                lineVertices.Add(points[i]);
                                lineVertices.Add(points[i + 1]);
                            }
                        }
                    }
                }
            }
        }

        private static List<Vector3> RemoveRepeats(List<Vector3> points)
        {
            List<Vector3> result = new List<Vector3>();
            foreach (Vector3 p in points)
            {
                if (result.Count == 0 || (p - result[result.Count - 1]).Length() > 1e-9)
                {
                    result.Add(p);
                }
            }
            while (result.Count > 1 && (result[0] - result[result.Count - 1]).Length() <= 1e-9)
            {
                result.RemoveAt(result.Count - 1);
            }
            return result;
        }

        private static double SignedArea(List<Vector2> p, List<int> ring)
        {
            double area = 0.0;
            for (int i = 0; i < ring.Count; i++)
            {
                Vector2 a = p[ring[i]];
                Vector2 b = p[ring[(i + 1) % ring.Count]];
                area += (a.X * b.Y) - (b.X * a.Y);
            }
            return area * 0.5;
        }

        private static double MaxU(List<Vector2> p, List<int> ring)
        {
            double max = double.NegativeInfinity;
            foreach (int i in ring)
            {
                max = Math.Max(max, p[i].X);
            }
            return max;
        }

        private static double Cross(Vector2 a, Vector2 b, Vector2 c)
        {
            return ((b.X - a.X) * (c.Y - a.Y)) - ((b.Y - a.Y) * (c.X - a.X));
        }

        /// <summary>
        /// Joins a hole to the polygon by a cut from the hole's right-most corner to the nearest
        /// polygon corner that the cut can reach without crossing any boundary, walking round the
        /// hole and back along the cut.
        /// </summary>
        private static List<int> Bridge(List<Vector2> p, List<int> polygon, List<int> hole, List<List<int>> otherHoles)
        {
            int m = 0;
            for (int i = 1; i < hole.Count; i++)
            {
                if (p[hole[i]].X > p[hole[m]].X)
                {
                    m = i;
                }
            }
            Vector2 hm = p[hole[m]];

            int best = -1;
            double bestDistance = double.PositiveInfinity;
            for (int k = 0; k < polygon.Count; k++)
            {
                Vector2 v = p[polygon[k]];
                double distance = (v - hm).Length();
                if (distance >= bestDistance)
                {
                    continue;
                }
                if (CrossesAny(p, hm, v, polygon) || CrossesAny(p, hm, v, hole))
                {
                    continue;
                }
                bool blocked = false;
                foreach (List<int> other in otherHoles)
                {
                    if (CrossesAny(p, hm, v, other))
                    {
                        blocked = true;
                        break;
                    }
                }
                if (!blocked)
                {
                    best = k;
                    bestDistance = distance;
                }
            }
            if (best < 0)
            {
                // No clear cut: the hole is left out of the triangulation.
                return polygon;
            }

            List<int> result = new List<int>(polygon.Count + hole.Count + 2);
            result.AddRange(polygon.GetRange(0, best + 1));
            for (int i = 0; i <= hole.Count; i++)
            {
                result.Add(hole[(m + i) % hole.Count]);
            }
            result.Add(polygon[best]);
            result.AddRange(polygon.GetRange(best + 1, polygon.Count - best - 1));
            return result;
        }

        /// <summary>
        /// True when the segment a-b properly crosses an edge of the ring; touching at an end does
        /// not count.
        /// </summary>
        private static bool CrossesAny(List<Vector2> p, Vector2 a, Vector2 b, List<int> ring)
        {
            for (int i = 0; i < ring.Count; i++)
            {
                Vector2 c = p[ring[i]];
                Vector2 d = p[ring[(i + 1) % ring.Count]];
                if (c == a || c == b || d == a || d == b)
                {
                    continue;
                }
                double d1 = Cross(a, b, c);
                double d2 = Cross(a, b, d);
                double d3 = Cross(c, d, a);
                double d4 = Cross(c, d, b);
                if (((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0)))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool InTriangle(Vector2 q, Vector2 a, Vector2 b, Vector2 c)
        {
            return Cross(a, b, q) >= 0.0 && Cross(b, c, q) >= 0.0 && Cross(c, a, q) >= 0.0;
        }

        /// <summary>
        /// Ear clipping of an anticlockwise polygon of point numbers: the first ear found, or with
        /// shortestFirst the ear whose new side is shortest.
        /// </summary>
        private static List<int[]> ClipEars(List<Vector2> p, List<int> polygon, bool shortestFirst)
        {
            List<int[]> triangles = new List<int[]>();
            List<int> ring = new List<int>(polygon);
            double size = 0.0;
            foreach (int i in ring)
            {
                size = Math.Max(size, Math.Abs(p[i].X) + Math.Abs(p[i].Y));
            }
            double tolerance = 1e-12 * Math.Max(1.0, size * size);

            int start = 0;
            while (ring.Count > 3)
            {
                int n = ring.Count;
                int ear = -1;
                double shortest = double.PositiveInfinity;
                for (int step = 0; step < n && (ear < 0 || shortestFirst); step++)
                {
                    int i = (start + step) % n;
                    int ia = ring[(i + n - 1) % n];
                    int ib = ring[i];
                    int ic = ring[(i + 1) % n];
                    if (Cross(p[ia], p[ib], p[ic]) <= tolerance)
                    {
                        continue;
                    }
                    bool empty = true;
                    for (int j = 0; j < n && empty; j++)
                    {
                        int iq = ring[j];
                        Vector2 q = p[iq];
                        if (q == p[ia] || q == p[ib] || q == p[ic])
                        {
                            continue;
                        }
                        if (InTriangle(q, p[ia], p[ib], p[ic]))
                        {
                            empty = false;
                        }
                    }
                    if (empty)
                    {
                        double side = (p[ic] - p[ia]).Length();
                        if (side < shortest)
                        {
                            shortest = side;
                            ear = i;
                        }
                    }
                }
                if (ear < 0)
                {
                    // No ear: drop a corner that makes no turn, if there is one; otherwise stop.
                    int flattest = -1;
                    double least = double.PositiveInfinity;
                    for (int i = 0; i < n; i++)
                    {
                        double turn = Math.Abs(Cross(p[ring[(i + n - 1) % n]], p[ring[i]], p[ring[(i + 1) % n]]));
                        if (turn < least)
                        {
                            least = turn;
                            flattest = i;
                        }
                    }
                    if (least > tolerance)
                    {
                        break;
                    }
                    ring.RemoveAt(flattest);
                    continue;
                }
                triangles.Add(new int[] { ring[(ear + n - 1) % n], ring[ear], ring[(ear + 1) % n] });
                ring.RemoveAt(ear);
                start = ear % ring.Count;
            }
            if (ring.Count == 3 && Cross(p[ring[0]], p[ring[1]], p[ring[2]]) > tolerance)
            {
                triangles.Add(new int[] { ring[0], ring[1], ring[2] });
            }
            return triangles;
        }
    }
}
