/*
 * Detects runs of short straight edges that approximate a circular arc and summarizes each run. A
 * CurveSegment pairs two consecutive edges with an optional centre; its Angle, Radius and edge
 * lengths feed DoSegmentsFormCurve, which decides whether two neighbouring segments belong to the
 * same curve. A LinearCurve collects the accepted segments and derives from them a combined edge
 * list, an averaged centre and radius, a turning direction and a lowest vertex. All of these are
 * recomputed on every read, so nothing cached has to be kept in step when Segments changes.
 */
using System;
using System.Collections.Generic;
using TALLENEX.Shared.Geometry;

namespace TALLENEX.Applications.Cam.Geometry
{
    public class CurveSegment
    {
        public CurveSegment()
        {
            Edge1 = null;
            Edge2 = null;
            Centre = null;
        }

        public Edge2D Edge1
        {
            get;
            set;
        }

        public Edge2D Edge2
        {
            get;
            set;
        }

        public Vector2? Centre
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the angle in degrees between the direction of Edge1 (from its start to Edge2's
        /// start) and the direction of Edge2. Both directions are normalized before the % result
        /// goes to Math.Acos. The result is 0 unless Edge1, Edge2 and Centre are all set.
        /// </summary>
        public double Angle
        {
            get
            {
                double angle = 0.0;
                if (Edge1 != null && Edge2 != null && Centre != null)
                {
                    Vector2 dir1 = (Edge2.StartVertex.Position - Edge1.StartVertex.Position);
                    Vector2 dir2 = (Edge2.EndVertex.Position - Edge2.StartVertex.Position);
                    dir1.Normalize();
                    dir2.Normalize();
                    angle = Math.Acos(dir1 % dir2) * 180.0 / Math.PI;
                }
                return angle;
            }
        }

        /// <summary>
        /// Distance from the start of Edge1 to Centre, or 0 when either is missing.
        /// </summary>
        public double Radius
        {
            get
            {
                double r = 0.0;
                if (Edge1 != null && Centre != null)
                {
                    r = (Edge1.StartVertex.Position - Centre.Value).Length();
                }
                return r;
            }
        }

        /// <summary>
        /// There is no null guard, so Edge1 must be set before this is read; Length2 likewise needs
        /// Edge2.
        /// </summary>
        public double Length1
        {
            get
            {
                return (Edge1.StartVertex.Position - Edge1.EndVertex.Position).Length();
            }
        }

        public double Length2
        {
            get
            {
                return (Edge2.StartVertex.Position - Edge2.EndVertex.Position).Length();
            }
        }

        /// <summary>
        /// Both segments need a centre, an Angle under 25 degrees, and two edges whose lengths are
        /// within a factor of two of each other. Their centres must also be less than 1 unit apart
        /// (squared distance under 1). For example, lengths 3 and 5 pass, since 3 &lt; 10 and 5
        /// &lt; 6, while 3 and 7 fail because 7 is not under 6.
        /// </summary>
        public static bool DoSegmentsFormCurve(CurveSegment seg1, CurveSegment seg2)
        {
            if (seg1.Centre != null && seg2.Centre != null)
            {
                // Check that each section is roughly straight.
                if (seg1.Angle < 25.0 && seg2.Angle < 25.0)
                {
                    // Check that each section is about the same length
                    if (seg1.Length1 < 2.0 * seg1.Length2 && seg1.Length2 < 2.0 * seg1.Length1 &&
                        seg2.Length1 < 2.0 * seg2.Length2 && seg2.Length2 < 2.0 * seg2.Length1)
                    {
                        // Check that current section and next section have close to the same centre
                        if ((seg1.Centre.Value - seg2.Centre.Value).LengthSquared() < 1.0)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }

    public class LinearCurve
    {
        public LinearCurve() 
        {
            Segments = new List<CurveSegment>();
        }

        public List<CurveSegment> Segments
        {
            get;
            set;
        }

        /// <summary>
        /// Duplicates are skipped, so adding the same segment twice keeps one entry; CurveSegment
        /// has no equality override, so the check compares references.
        /// </summary>
        public void AddSegment(CurveSegment segment)
        {
            if (!Segments.Contains(segment))
            {
                Segments.Add(segment);
            }
        }

        public List<Edge2D> Edges
        {
            get
            {
                // Rebuilt on every read, with each edge listed once in the order first met, since
                // consecutive segments can share an edge.
                List<Edge2D> lstEdges = new List<Edge2D>();
                foreach (CurveSegment segment in Segments)
                {
                    if (!lstEdges.Contains(segment.Edge1))
                    {
                        lstEdges.Add(segment.Edge1);
                    }
                    if (!lstEdges.Contains(segment.Edge2))
                    {
                        lstEdges.Add(segment.Edge2);
                    }
                }
                return lstEdges;
            }
        }

        /// <summary>
        /// Determines the middle coordinate of the curve.
        /// </summary>
        public Vector2 Centre
        {
            get
            {
                Vector2 avg = Vector2.Zero;
                if (Segments.Count > 0)
                {
                    foreach (CurveSegment segment in Segments)
                    {
                        // The explicit cast throws InvalidOperationException if a segment has no
                        // centre, so every segment added should have one; an empty curve returns
                        // the zero vector.
                        avg += (Vector2)segment.Centre;
                    }
                    avg /= (double)Segments.Count;
                }
                return avg;
            }
        }

        /// <summary>
        /// Gets the average radius of the curve
        /// </summary>
        public double Radius
        {
            get
            {
                double r = 0.0;
                if (Segments.Count > 0)
                {
                    foreach (CurveSegment segment in Segments)
                    {
                        r += segment.Radius;
                    }
                    // Plain mean of the segment radii, or 0 for an empty curve.
                    r /= (double)Segments.Count;
                }
                return r;
            }
        }

        /// <summary>
        /// Gets whether the curve arc is clockwise or anti-clockwise.
        /// </summary>
        public CurveDirection Direction
        {
            get
            {
                CurveDirection dir = CurveDirection.AntiClockwise;
                if (Segments.Count > 0)
                {
                    Vertex2D vertex1 = Segments[0].Edge1.StartVertex;
                    Vertex2D vertex2 = Segments[0].Edge2.StartVertex;
                    Vertex2D vertex3 = Segments[0].Edge2.EndVertex;

                    // Only the first segment's three vertices are used. A product above zero gives
                    // Clockwise; zero, a negative product or an empty curve leave AntiClockwise.
                    if ((vertex1.Position - vertex2.Position) * (vertex3.Position - vertex2.Position) > 0.0)
                    {
                        dir = CurveDirection.Clockwise;
                    }
                }
                return dir;
            }
        }

        /// <summary>
        /// Returns the coordinate with the smallest y coordinate (solved without trig functions).
        /// </summary>
        public Vertex2D MinVertex
        {
            get
            {
                Vertex2D vertMin = new Vertex2D(Vector2.Zero);
                // With no edges the result is a new vertex at the origin, not one belonging to the
                // curve; Edges is rebuilt on each access here.
                if (Edges.Count > 0)
                {
                    vertMin = Edges[0].StartVertex;
                    foreach (Edge2D edge in Edges)
                    {
                        // Y values within 0.1 of each other count as a tie, and the smaller X
                        // wins; otherwise the smaller Y wins. Starting from (5, 1.0), a candidate
                        // at (2, 1.05) is taken on X, and one at (9, 0.5) is taken on Y.
                        if (Math.Abs(edge.EndVertex.Position.Y - vertMin.Position.Y) < 0.1)
                        {
                            if (edge.EndVertex.Position.X < vertMin.Position.X)
                            {
                                vertMin = edge.EndVertex;
                            }
                        }
                        else
                        {
                            if (edge.EndVertex.Position.Y < vertMin.Position.Y)
                            {
                                vertMin = edge.EndVertex;
                            }
                        }
                    }
                }
                return vertMin;
            }
        }
    }
}
