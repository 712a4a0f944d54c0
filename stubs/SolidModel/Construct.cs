// Stand-in for the solid-modelling kernel's Construct (TALLENEX.Shared.Geometry.SolidModel): the
// cross-sections of the standard steel shapes, built as planar faces.
namespace TALLENEX.Shared.Geometry.SolidModel
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Builds section outlines as faces in the XY plane, centred on the origin, with their normal
    /// along +Z. X runs across the depth of the section and Y across its width, as in the piece's
    /// own space: flanges lie across X and webs along it. Sweeping a face along +Z by a length
    /// gives the uncut member.
    /// </summary>
    public static class Construct
    {
        /// <summary>
        /// An I section: flanges at both ends of the depth, a centred web, and root fillets where
        /// they meet. The stand-in builds parallel flanges with square toes, so the toe radius and
        /// flange slope must be zero.
        /// </summary>
        public static void MakeIShapeFace(double depth, double width, double flangeThickness, double webThickness, double rootRadius, double toeRadius, double flangeSlope, out Face face)
        {
            RequireSquareToes(toeRadius, flangeSlope);
            RequirePositive(depth, width, flangeThickness, webThickness);
            double d = depth / 2.0;
            double w = width / 2.0;
            double t = webThickness / 2.0;
            double f = flangeThickness;
            face = MakeFace(new double[,]
            {
                { -d, -w, 0 }, { -d + f, -w, 0 }, { -d + f, -t, rootRadius }, { d - f, -t, rootRadius },
                { d - f, -w, 0 }, { d, -w, 0 }, { d, w, 0 }, { d - f, w, 0 },
                { d - f, t, rootRadius }, { -d + f, t, rootRadius }, { -d + f, w, 0 }, { -d, w, 0 }
            });
        }

        /// <summary>
        /// A channel: the web along the depth at the -Y side, flanges at both ends of the depth
        /// reaching across the width, and root fillets inside. The toe radius and flange slope
        /// must be zero.
        /// </summary>
        public static void MakeUShapeFace(double depth, double width, double webThickness, double flangeThickness, double rootRadius, double toeRadius, double flangeSlope, out Face face)
        {
            RequireSquareToes(toeRadius, flangeSlope);
            face = MakeChannel(depth, width, webThickness, flangeThickness, rootRadius);
        }

        /// <summary>
        /// A C section, laid out as the channel of MakeUShapeFace.
        /// </summary>
        public static void MakeCShapeFace(double depth, double width, double webThickness, double flangeThickness, double rootRadius, out Face face)
        {
            face = MakeChannel(depth, width, webThickness, flangeThickness, rootRadius);
        }

        /// <summary>
        /// An angle: one leg along the depth at the -Y side, the other across the width at the -X
        /// side, both of the same thickness, with a root fillet inside the heel. The toe radii must
        /// be zero.
        /// </summary>
        public static void MakeLShapeFace(double depth, double width, double thickness, double rootRadius, double flangeToeRadius, double webToeRadius, out Face face)
        {
            RequireSquareToes(flangeToeRadius, webToeRadius);
            RequirePositive(depth, width, thickness);
            double d = depth / 2.0;
            double w = width / 2.0;
            double t = thickness;
            face = MakeFace(new double[,]
            {
                { -d, -w, 0 }, { d, -w, 0 }, { d, -w + t, 0 }, { -d + t, -w + t, rootRadius }, { -d + t, w, 0 }, { -d, w, 0 }
            });
        }

        /// <summary>
        /// A tee: the flange across the width at the -X end of the depth and a centred web down the
        /// rest of it, with root fillets where they meet. The toe radii and slopes must be zero.
        /// </summary>
        public static void MakeTShapeFace(double width, double depth, double flangeThickness, double webThickness, double rootRadius, double flangeToeRadius, double flangeSlope, double webToeRadius, double webSlope, out Face face)
        {
            RequireSquareToes(flangeToeRadius, flangeSlope);
            RequireSquareToes(webToeRadius, webSlope);
            RequirePositive(depth, width, flangeThickness, webThickness);
            double d = depth / 2.0;
            double w = width / 2.0;
            double t = webThickness / 2.0;
            double f = flangeThickness;
            face = MakeFace(new double[,]
            {
                { -d, -w, 0 }, { -d + f, -w, 0 }, { -d + f, -t, rootRadius }, { d, -t, 0 },
                { d, t, 0 }, { -d + f, t, rootRadius }, { -d + f, w, 0 }, { -d, w, 0 }
            });
        }

        /// <summary>
        /// A solid rectangle, height across X and width across Y.
        /// </summary>
        public static void MakeRectangleFace(double height, double width, out Face face)
        {
            RequirePositive(height, width);
            double h = height / 2.0;
            double w = width / 2.0;
            face = MakeFace(new double[,] { { -h, -w, 0 }, { h, -w, 0 }, { h, w, 0 }, { -h, w, 0 } });
        }

        /// <summary>
        /// A hollow rectangle, width across Y and depth across X, with walls of the given
        /// thickness and rounded corners inside and out.
        /// </summary>
        public static void MakeRectangleHollowFace(double width, double depth, double thickness, double innerRadius, double outerRadius, out Face face)
        {
            RequirePositive(width, depth, thickness);
            double d = depth / 2.0;
            double w = width / 2.0;
            double t = thickness;
            if (t >= Math.Min(d, w))
            {
                throw new ArgumentException("The wall thickness leaves no hollow.");
            }
            Plane plane = new Plane(Vector3.ZAxis, 0.0);
            Loop outer = ProfileBuilder.RoundedPolygon(new double[,]
            {
                { -d, -w, outerRadius }, { d, -w, outerRadius }, { d, w, outerRadius }, { -d, w, outerRadius }
            });
            // The hole runs clockwise.
            Loop inner = ProfileBuilder.RoundedPolygon(new double[,]
            {
                { -d + t, -w + t, innerRadius }, { -d + t, w - t, innerRadius }, { d - t, w - t, innerRadius }, { d - t, -w + t, innerRadius }
            });
            face = new Face(plane, new Loop[] { outer, inner });
        }

        /// <summary>
        /// A solid circle about the origin.
        /// </summary>
        public static void MakeCircleFace(double radius, out Face face)
        {
            RequirePositive(radius);
            face = new Face(new Plane(Vector3.ZAxis, 0.0), new Loop[] { ProfileBuilder.Circle(radius, true) });
        }

        /// <summary>
        /// A ring about the origin: the outer radius and the wall thickness.
        /// </summary>
        public static void MakeCircleHollowFace(double radius, double thickness, out Face face)
        {
            RequirePositive(radius, thickness);
            if (thickness >= radius)
            {
                throw new ArgumentException("The wall thickness leaves no hollow.");
            }
            face = new Face(new Plane(Vector3.ZAxis, 0.0), new Loop[] { ProfileBuilder.Circle(radius, true), ProfileBuilder.Circle(radius - thickness, false) });
        }

        private static Face MakeChannel(double depth, double width, double webThickness, double flangeThickness, double rootRadius)
        {
            RequirePositive(depth, width, webThickness, flangeThickness);
            double d = depth / 2.0;
            double w = width / 2.0;
            double f = flangeThickness;
            double t = webThickness;
            return MakeFace(new double[,]
            {
                { -d, -w, 0 }, { d, -w, 0 }, { d, w, 0 }, { d - f, w, 0 },
                { d - f, -w + t, rootRadius }, { -d + f, -w + t, rootRadius }, { -d + f, w, 0 }, { -d, w, 0 }
            });
        }

        private static Face MakeFace(double[,] corners)
        {
            return new Face(new Plane(Vector3.ZAxis, 0.0), new Loop[] { ProfileBuilder.RoundedPolygon(corners) });
        }

        private static void RequirePositive(params double[] sizes)
        {
            foreach (double size in sizes)
            {
                if (!(size > 0.0))
                {
                    throw new ArgumentException("Section sizes must be greater than zero.");
                }
            }
        }

        private static void RequireSquareToes(double radius, double slope)
        {
            if (radius != 0.0 || slope != 0.0)
            {
                throw new NotSupportedException("Toe radii and sloping flanges are not built by this section construction.");
            }
        }
    }

    /// <summary>
    /// Builds closed loops in the XY plane (or in any plane given by an origin and two axes).
    /// </summary>
    internal static class ProfileBuilder
    {
        /// <summary>
        /// A loop round a polygon given as rows of (x, y, corner radius). A corner with a radius is
        /// rounded by an arc tangent to both of its sides. Straight runs of no length are left
        /// out, so a rectangle rounded by half its height becomes a slot.
        /// </summary>
        internal static Loop RoundedPolygon(double[,] corners)
        {
            return RoundedPolygon(corners, Vector3.Zero, Vector3.XAxis, Vector3.YAxis);
        }

        /// <summary>
        /// As RoundedPolygon above, with (x, y) meaning origin + x * xAxis + y * yAxis.
        /// </summary>
        internal static Loop RoundedPolygon(double[,] corners, Vector3 origin, Vector3 xAxis, Vector3 yAxis)
        {
            const double tolerance = 1e-9;
            Vector3 normal = Vectors.Cross(xAxis, yAxis).GetNormalizedCopy();
            int n = corners.GetLength(0);
            Vector3[] points = new Vector3[n];
            for (int i = 0; i < n; i++)
            {
                points[i] = origin + (xAxis * corners[i, 0]) + (yAxis * corners[i, 1]);
            }

            // Each corner becomes an entry point, an exit point and, when rounded, an arc between.
            Vector3[] entry = new Vector3[n];
            Vector3[] exit = new Vector3[n];
            Arc[] arcs = new Arc[n];
            for (int i = 0; i < n; i++)
            {
                Vector3 p = points[i];
                Vector3 toPrevious = points[(i + n - 1) % n] - p;
                Vector3 toNext = points[(i + 1) % n] - p;
                double radius = corners[i, 2];
                entry[i] = p;
                exit[i] = p;
                if (radius <= 0.0)
                {
                    continue;
                }
                Vector3 d1 = toPrevious.GetNormalizedCopy();
                Vector3 d2 = toNext.GetNormalizedCopy();
                double cosine = Math.Max(-1.0, Math.Min(1.0, d1 % d2));
                double half = Math.Acos(cosine) / 2.0;
                if (half <= tolerance || Math.PI / 2.0 - half <= tolerance)
                {
                    throw new ArgumentException("A straight corner cannot be rounded.");
                }
                double along = radius / Math.Tan(half);
                if (along > toPrevious.Length() + tolerance || along > toNext.Length() + tolerance)
                {
                    throw new ArgumentException("A corner radius is larger than the sides beside it.");
                }
                entry[i] = p + (d1 * along);
                exit[i] = p + (d2 * along);
                Vector3 centre = p + ((d1 + d2).GetNormalizedCopy() * (radius / Math.Sin(half)));
                // A left turn (about the normal) is an anticlockwise arc.
                bool left = (Vectors.Cross(-toPrevious, toNext) % normal) > 0.0;
                arcs[i] = new Arc(centre, left ? normal : -normal, radius);
            }

            // The vertices in order, with the arc (or null) of the edge that leaves each.
            List<Vector3> positions = new List<Vector3>();
            List<Arc> curves = new List<Arc>();
            for (int i = 0; i < n; i++)
            {
                if (arcs[i] != null)
                {
                    AddPoint(positions, curves, entry[i], arcs[i]);
                }
                AddPoint(positions, curves, exit[i], null);
            }
            // The straight run from the last exit may close back onto the first entry.
            if (positions.Count > 1 && (positions[positions.Count - 1] - positions[0]).Length() <= tolerance)
            {
                positions.RemoveAt(positions.Count - 1);
                curves.RemoveAt(curves.Count - 1);
            }
            return MakeLoop(positions, curves);
        }

        /// <summary>
        /// A full circle of two half arcs, anticlockwise about +Z, or clockwise for a hole.
        /// </summary>
        internal static Loop Circle(double radius, bool anticlockwise)
        {
            Vector3 axis = anticlockwise ? Vector3.ZAxis : -Vector3.ZAxis;
            List<Vector3> positions = new List<Vector3> { new Vector3(radius, 0.0, 0.0), new Vector3(-radius, 0.0, 0.0) };
            List<Arc> curves = new List<Arc> { new Arc(Vector3.Zero, axis, radius), new Arc(Vector3.Zero, axis, radius) };
            return MakeLoop(positions, curves);
        }

        /// <summary>
        /// Adds a vertex, or, when it falls on the previous one, lets the previous vertex take this
        /// one's outgoing curve instead.
        /// </summary>
        private static void AddPoint(List<Vector3> positions, List<Arc> curves, Vector3 point, Arc outgoing)
        {
            if (positions.Count > 0 && (positions[positions.Count - 1] - point).Length() <= 1e-9)
            {
                curves[curves.Count - 1] = outgoing;
                return;
            }
            positions.Add(point);
            curves.Add(outgoing);
        }

        private static Loop MakeLoop(List<Vector3> positions, List<Arc> curves)
        {
            int n = positions.Count;
            Vertex[] vertices = new Vertex[n];
            for (int i = 0; i < n; i++)
            {
                vertices[i] = new Vertex(positions[i]);
            }
            Coedge[] coedges = new Coedge[n];
            for (int i = 0; i < n; i++)
            {
                Edge edge = new Edge(vertices[i], vertices[(i + 1) % n]);
                edge.Curve = curves[i];
                vertices[i].AddEdge(edge);
                vertices[(i + 1) % n].AddEdge(edge);
                coedges[i] = new Coedge(null, edge, Coedge.Direction.Forward);
            }
            return new Loop(coedges);
        }
    }
}
