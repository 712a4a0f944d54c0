namespace TALLENEX.Applications.Cam.Geometry
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TALLENEX.StruCam;
    using static TALLENEX.StruCam.Profile;
    using TALLENEX.Shared.Geometry;

    /// <summary>
    /// Represents a 2D Face on the z=0 plane.  This face can have holes, each hole represented
    /// by a separate loop.  There must be one outer loop.
    /// </summary>
    public class Face2D
    {
        public List<Loop2D> Loops { get { return mLoops; } }

        /// <summary>
        /// Get list of all vertices used in this face (excluding duplicates).
        /// </summary>
        public IEnumerable<Vertex2D> Vertices
        {
            get
            {
                // Start and end vertices of every edge in every loop. Distinct compares by
                // reference unless Vertex2D overrides equality, so shared vertices appear only
                // once.
                var allVertices = mLoops.SelectMany(loop => loop.Edges, (loop, edge) => new { loop, edge }).SelectMany(a => new[] { a.edge.StartVertex, a.edge.EndVertex }, (a, vertex) => vertex);

                var distinct = allVertices.Distinct();

                return (distinct);
            }
        }

        /// <summary>
        /// Create a clone of the face.
        /// </summary>
        /// <returns>Clone.</returns>
        public Face2D Clone()
        {
            Face2D newFace = new Face2D();
            foreach (Loop2D l in mLoops) newFace.AddLoop(l.Clone());
            return newFace;
        }

        /// <summary>
        /// Add a loop to the face.
        /// </summary>
        /// <param name="loop">Loop to add.</param>
        public void AddLoop(Loop2D loop)
        {
            mLoops.Add(loop);
        }

        /// <summary>
        /// Create and add a loop to the face.
        /// </summary>
        /// <param name="profileType">Loop profile type.</param>
        /// <param name="scribeType">loop scribe type.</param>
        public Loop2D AddLoop(ProfileType profileType, ScribeType scribeType)
        {
            Loop2D loop = new Loop2D(profileType, scribeType);
            mLoops.Add(loop);
            return loop;
        }

        /// <summary>
        /// Remove a loop at given index.
        /// </summary>
        /// <param name="index">Index of loop to remove.</param>
        public void RemoveLoop(int index)
        {
            mLoops.RemoveAt(index);
        }

        /// <summary>
        /// Whether the given point is on an edge of the face.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool PointOnFaceEdge(Vector2 point, double tolerance)
        {
            foreach (Loop2D loop in mLoops)
            {
                foreach (Edge2D edge in loop.Edges)
                {
                    ArcEdge2D arc = edge as ArcEdge2D;
                    if (arc != null)
                    {
                        if (arc.PointOnEdge(point, tolerance))
                        {
                            return true;
                        }
                    }
                    else
                    {
                        double t;
                        if (Functions.PointLineIntersection2D(point, edge.StartVertex.Position, edge.EndVertex.Position, out t, tolerance))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Get the bounding box of the face.
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        public void GetBounds(out Vector2 min, out Vector2 max)
        {
            min = Vector2.Zero;
            max = Vector2.Zero;

            bool first = true;
            foreach (Vertex2D v in Vertices)
            {
                // The first vertex seeds the box, so an empty face keeps zero bounds.
                if (first)
                {
                    min = max = v.Position;
                    first = false;
                }

                min.X = Math.Min(v.Position.X, min.X);
                min.Y = Math.Min(v.Position.Y, min.Y);
                max.X = Math.Max(v.Position.X, max.X);
                max.Y = Math.Max(v.Position.Y, max.Y);
            }
        }

        public Vector2 GetRandomPointInsideFace()
        {
            // A new Random is created on each call, so calls made close together may repeat the
            // same points.
            Random r = new Random();
            Vector2 min, max;
            GetBounds(out min, out max);
            Vector2 p;
            for (int i=0;i<100;i++)
            {
                p.X = min.X + (max.X - min.X) * r.NextDouble();
                p.Y = min.Y + (max.Y - min.Y) * r.NextDouble();

                // The point must be strictly inside and not within 1e-6 of any edge; after 100
                // misses, the box centre is returned even if it is outside.
                if (PointInsideFace(p) && !PointOnFaceEdge(p, 0.000001))
                {
                    return p;
                }
            }

            return 0.5 * (min + max);
        }

        /// <summary>
        /// Test whether a point is inside the face.
        /// This assumes that the face is safe - i.e. 1 contour and 
        /// optional holes that don't touch the 1 contour and touch
        /// each other.  
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool PointInsideFace(Vector2 point)
        {
            // The winding angle is summed over all loops; arcs are turned into chords first so
            // Angle2D handles each step under pi.
            double angleSum = 0.0;
            foreach (Loop2D loop in mLoops)
            {
                foreach (Edge2D edge in loop.Edges)
                {
                    ArcEdge2D arc = edge as ArcEdge2D;
                    if (arc != null)
                    {
                        foreach (Edge2D segment in arc.GetArcSegments())
                        {
                            angleSum += Angle2D(segment.EndVertex.Position - point, segment.StartVertex.Position - point);
                        }
                    }
                    else
                    {
                        angleSum += Angle2D(edge.EndVertex.Position - point, edge.StartVertex.Position - point);
                    }
                }
            }

            // A total of about 2pi means inside and about 0 means outside. Pi is the midpoint
            // between the two, so a point inside a hole, whose sum cancels, counts as outside.
            if (Math.Abs(angleSum) < Math.PI)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Calculate the signed angle between two 2D vectors
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        private double Angle2D(Vector2 v1, Vector2 v2)
        {
            double theta1 = Math.Atan2(v1.Y, v1.X);
            double theta2 = Math.Atan2(v2.Y, v2.X);
            // The difference is wrapped into [-pi, pi] to give the smaller signed turn between the
            // two directions.
            double dtheta = theta2 - theta1;
            while (dtheta > Math.PI) dtheta -= (2.0 * Math.PI);
            while (dtheta < -Math.PI) dtheta += (2.0 * Math.PI);
            return dtheta;
        }

        /// <summary>
        /// Get the face area
        /// </summary>
        /// <returns></returns>
        public double GetFaceArea()
        {
            // Holes reduce the total only if GetLoopArea returns a signed value for them.
            return mLoops.Sum(x => x.GetLoopArea());
        }

        /// <summary>
        /// List of loops - must have one outer, then zero or more holes.
        /// </summary>
        private List<Loop2D> mLoops = new List<Loop2D>();
    }
}
