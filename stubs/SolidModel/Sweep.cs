// Stand-in for the solid-modelling kernel's Sweep (TALLENEX.Shared.Geometry.SolidModel): solids
// made by moving a planar profile along a straight path, optionally changing shape on the way.
namespace TALLENEX.Shared.Geometry.SolidModel
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Sweeps planar profiles into solids. The side of a straight profile edge becomes a planar
    /// face and the side of an arc a cylinder or cone.
    /// </summary>
    public static class Sweep
    {
        private const double msTolerance = 1e-9;

        /// <summary>
        /// Sweeps a planar face along a direction into a solid of one lump: the face at the start,
        /// a copy moved by the direction at the end, and the sides between them. Returns false,
        /// with a null solid, for a zero direction or a face that is not planar.
        /// </summary>
        public static bool SweepFace(Face face, Vector3 direction, out BrepSolid solid)
        {
            solid = null;
            if (face == null || !(face.Surface is Plane))
            {
                return false;
            }
            List<List<Loop>> profiles = new List<List<Loop>> { face.LoopList, face.LoopList };
            List<Vector3> offsets = new List<Vector3> { Vector3.Zero, direction };
            List<Face> faces;
            if (!Loft(face.Surface as Plane, profiles, offsets, out faces))
            {
                return false;
            }
            solid = new BrepSolid(new Lump(new Shell[] { new Shell(faces.ToArray()) }));
            return true;
        }

        /// <summary>
        /// Builds the faces of one closed shell through a stack of profiles: profiles[i] (outer
        /// loop first, then its holes) moved by offsets[i]. Consecutive profiles are joined edge by
        /// edge, so every profile must have as many loops, and each loop as many edges of the same
        /// kind, as the first. The first profile lies on surface, which must be a plane; the last
        /// is capped by a parallel plane. Returns false, with null faces, when the profiles do not
        /// match up or fewer than two are given.
        /// </summary>
        public static bool SweepSurfaceUsingMultipleProfilesAtDepths(Surface surface, List<List<Loop>> profiles, List<Vector3> offsets, out List<Face> faces)
        {
            faces = null;
            Plane plane = surface as Plane;
            if (plane == null)
            {
                return false;
            }
            return Loft(plane, profiles, offsets, out faces);
        }

        /// <summary>
        /// Joins the profiles into one closed shell. Each loop keeps its own vertices, edges and
        /// faces; neighbouring side faces share their edges.
        /// </summary>
        internal static bool Loft(Plane firstPlane, List<List<Loop>> profiles, List<Vector3> offsets, out List<Face> faces)
        {
            faces = null;
            if (profiles == null || offsets == null || profiles.Count < 2 || profiles.Count != offsets.Count || profiles[0].Count == 0)
            {
                return false;
            }
            int depths = profiles.Count;
            int loopCount = profiles[0].Count;
            for (int m = 0; m < depths; m++)
            {
                if (profiles[m].Count != loopCount)
                {
                    return false;
                }
                for (int j = 0; j < loopCount; j++)
                {
                    List<Coedge> first = profiles[0][j].CoedgeList;
                    List<Coedge> here = profiles[m][j].CoedgeList;
                    if (here.Count != first.Count || here.Count == 0)
                    {
                        return false;
                    }
                    for (int i = 0; i < here.Count; i++)
                    {
                        if ((here[i].Edge.Curve is Arc) != (first[i].Edge.Curve is Arc))
                        {
                            return false;
                        }
                    }
                }
            }

            // The sweep direction: from the first profile towards the last.
            Vector3 travel = (offsets[depths - 1] - offsets[0]) + (Centroid(profiles[depths - 1][0]) - Centroid(profiles[0][0]));
            if (travel.Length() <= msTolerance)
            {
                return false;
            }
            Vector3 s = travel.GetNormalizedCopy();

            // Which way each loop winds about the sweep direction, taken from the first profile.
            int[] winding = new int[loopCount];
            for (int j = 0; j < loopCount; j++)
            {
                winding[j] = (Vectors.PolygonNormal(profiles[0][j].GetLoopFacets()) % s) >= 0.0 ? 1 : -1;
            }

            // The rings of vertices and edges at every depth.
            Vertex[][][] vertices = new Vertex[depths][][];
            Edge[][][] rings = new Edge[depths][][];
            for (int m = 0; m < depths; m++)
            {
                vertices[m] = new Vertex[loopCount][];
                rings[m] = new Edge[loopCount][];
                for (int j = 0; j < loopCount; j++)
                {
                    List<Coedge> coedges = profiles[m][j].CoedgeList;
                    int n = coedges.Count;
                    vertices[m][j] = new Vertex[n];
                    rings[m][j] = new Edge[n];
                    for (int i = 0; i < n; i++)
                    {
                        vertices[m][j][i] = new Vertex(coedges[i].StartVertex.Position + offsets[m]);
                    }
                    for (int i = 0; i < n; i++)
                    {
                        Edge edge = new Edge(vertices[m][j][i], vertices[m][j][(i + 1) % n]);
                        edge.Curve = CurveAlong(coedges[i], offsets[m]);
                        vertices[m][j][i].AddEdge(edge);
                        vertices[m][j][(i + 1) % n].AddEdge(edge);
                        rings[m][j][i] = edge;
                    }
                }
            }

            faces = new List<Face>();

            // The first cap faces back against the sweep, on the given plane's side; the last faces
            // along it.
            Vector3 firstNormal = ((firstPlane.Normal % s) > 0.0) ? -firstPlane.Normal : firstPlane.Normal;
            faces.Add(MakeCap(new Plane(vertices[0][0][0].Position, firstNormal), rings[0], winding, false));
            faces.Add(MakeCap(new Plane(vertices[depths - 1][0][0].Position, -firstNormal), rings[depths - 1], winding, true));

            for (int m = 0; m < depths - 1; m++)
            {
                for (int j = 0; j < loopCount; j++)
                {
                    int n = vertices[m][j].Length;
                    Edge[] verticals = new Edge[n];
                    for (int i = 0; i < n; i++)
                    {
                        verticals[i] = new Edge(vertices[m][j][i], vertices[m + 1][j][i]);
                        vertices[m][j][i].AddEdge(verticals[i]);
                        vertices[m + 1][j][i].AddEdge(verticals[i]);
                    }
                    // Material lies inside the outer loop and outside the holes.
                    int sense = winding[j] * ((j == 0) ? 1 : -1);
                    for (int i = 0; i < n; i++)
                    {
                        Face side = MakeSide(rings[m][j][i], rings[m + 1][j][i], verticals[i], verticals[(i + 1) % n], s, sense);
                        if (side != null)
                        {
                            faces.Add(side);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The curve for an edge that runs the way a coedge does, moved by an offset.
        /// </summary>
        private static Curve CurveAlong(Coedge coedge, Vector3 offset)
        {
            Arc arc = coedge.Edge.Curve as Arc;
            if (arc == null)
            {
                return null;
            }
            Vector3 axis = (coedge.Orientation == Coedge.Direction.Forward) ? arc.Axis : -arc.Axis;
            return new Arc(arc.Centre + offset, axis, arc.Radius);
        }

        private static Vector3 Centroid(Loop loop)
        {
            List<Vector3> facets = loop.GetLoopFacets();
            Vector3 sum = Vector3.Zero;
            foreach (Vector3 p in facets)
            {
                sum = sum + p;
            }
            return (facets.Count > 0) ? sum / facets.Count : sum;
        }

        /// <summary>
        /// A cap on a plane from one ring of edges per loop. Each loop is turned so that the outer
        /// one runs anticlockwise about the cap's outward normal and the holes clockwise.
        /// </summary>
        private static Face MakeCap(Plane plane, Edge[][] rings, int[] winding, bool alongSweep)
        {
            Loop[] loops = new Loop[rings.Length];
            for (int j = 0; j < rings.Length; j++)
            {
                int aboutNormal = alongSweep ? winding[j] : -winding[j];
                int wanted = (j == 0) ? 1 : -1;
                List<Coedge> coedges = new List<Coedge>();
                if (aboutNormal == wanted)
                {
                    foreach (Edge edge in rings[j])
                    {
                        coedges.Add(new Coedge(null, edge, Coedge.Direction.Forward));
                    }
                }
                else
                {
                    for (int i = rings[j].Length - 1; i >= 0; i--)
                    {
                        coedges.Add(new Coedge(null, rings[j][i], Coedge.Direction.Reversed));
                    }
                }
                loops[j] = new Loop(coedges.ToArray());
            }
            return new Face(plane, loops);
        }

        /// <summary>
        /// The side face between a ring edge and the next ring's matching edge, bounded by the two
        /// vertical edges from their ends. Returns null for a side of no area.
        /// </summary>
        private static Face MakeSide(Edge lower, Edge upper, Edge startVertical, Edge endVertical, Vector3 s, int sense)
        {
            // Loop a -> b along the lower edge, up to b', back along the upper edge, down to a'.
            Coedge[] forward = new Coedge[]
            {
                new Coedge(null, lower, Coedge.Direction.Forward),
                new Coedge(null, endVertical, Coedge.Direction.Forward),
                new Coedge(null, upper, Coedge.Direction.Reversed),
                new Coedge(null, startVertical, Coedge.Direction.Reversed)
            };
            Loop loop = new Loop(forward);
            List<Vector3> facets = loop.GetLoopFacets();
            Vector3 newell = Vectors.PolygonNormal(facets);
            if (newell.Length() <= msTolerance)
            {
                return null;
            }
            // That loop winds about edge x sweep; the outward normal is that times the sense.
            if (sense < 0)
            {
                loop = new Loop(new Coedge[]
                {
                    new Coedge(null, startVertical, Coedge.Direction.Forward),
                    new Coedge(null, upper, Coedge.Direction.Forward),
                    new Coedge(null, endVertical, Coedge.Direction.Reversed),
                    new Coedge(null, lower, Coedge.Direction.Reversed)
                });
            }
            Vector3 outward = newell.GetNormalizedCopy() * sense;

            Arc lowerArc = lower.Curve as Arc;
            Arc upperArc = upper.Curve as Arc;
            Surface surface;
            if (lowerArc == null || upperArc == null)
            {
                surface = new Plane(lower.StartVertex.Position, outward);
            }
            else
            {
                Vector3 axis = lowerArc.Axis;
                double height = (upperArc.Centre - lowerArc.Centre) % axis;
                if (Math.Abs(height) <= msTolerance)
                {
                    // Both arcs in one plane: the side is a flat ring sector.
                    surface = new Plane(lower.StartVertex.Position, outward);
                }
                else
                {
                    // The normal points away from the axis where the material is inside the arc.
                    Vector3 a = lower.StartVertex.Position;
                    Vector3 radial = a - lowerArc.Centre;
                    radial = (radial - (axis * (radial % axis))).GetNormalizedCopy();
                    Vector3 tangent = Vectors.Cross(axis, radial);
                    bool outwardFromAxis = ((Vectors.Cross(tangent, s) * sense) % radial) > 0.0;
                    if (Math.Abs(upperArc.Radius - lowerArc.Radius) <= msTolerance)
                    {
                        surface = new CylindricalSurface(lowerArc.Centre, axis, lowerArc.Radius, outwardFromAxis);
                    }
                    else
                    {
                        surface = new ConicalSurface(lowerArc.Centre, axis, lowerArc.Radius, upperArc.Radius, height, outwardFromAxis);
                    }
                }
            }
            return new Face(surface, new Loop[] { loop });
        }
    }
}
