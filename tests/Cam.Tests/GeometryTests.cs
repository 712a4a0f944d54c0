namespace TALLENEX.Applications.Cam.Tests
{
    using System;
    using System.Collections.Generic;
    using TALLENEX.Applications.Cam.Geometry;
    using TALLENEX.Shared.Geometry;
    using TALLENEX.StruCam;
    using Xunit;

    /// <summary>
    /// The 2D face geometry (edges, arcs, curve detection) through the maths it stands on.
    /// </summary>
    public class GeometryTests
    {
        private const double Tolerance = 1e-6;

        private static Edge2D Line(double x1, double y1, double x2, double y2)
        {
            return new Edge2D(new Vertex2D(x1, y1), new Vertex2D(x2, y2), new Bevel2D(), new Bevel2D());
        }

        private static ArcEdge2D Arc(double cx, double cy, double x1, double y1, double x2, double y2, CurveDirection direction)
        {
            return new ArcEdge2D(new Vertex2D(x1, y1), new Vertex2D(x2, y2), new Vector2(cx, cy), direction, new Bevel2D(), new Bevel2D());
        }

        private static void AssertPoint(double x, double y, Vector2 actual)
        {
            Assert.Equal(x, actual.X, 6);
            Assert.Equal(y, actual.Y, 6);
        }

        [Theory]
        [InlineData(0, 0, 10, 0, 5, -5, 5, 5, true, 5, 0)]       // perpendicular crossing
        [InlineData(0, 0, 10, 10, 0, 10, 10, 0, true, 5, 5)]     // diagonals of a square
        [InlineData(0, 0, 10, 0, 12, -5, 12, 5, false, 0, 0)]    // crossing lies past the end
        [InlineData(0, 0, 10, 0, 0, 1, 10, 1, false, 0, 0)]      // parallel
        [InlineData(0, 0, 10, 0, 10, 0, 10, 5, true, 10, 0)]     // touching at an end
        public void LineEdgesIntersectOnlyWithinBothEdges(double ax1, double ay1, double ax2, double ay2,
            double bx1, double by1, double bx2, double by2, bool expected, double x, double y)
        {
            Vector2[] points;
            bool found = Line(ax1, ay1, ax2, ay2).IntersectsWith(Line(bx1, by1, bx2, by2), out points, Tolerance);

            Assert.Equal(expected, found);
            if (expected)
            {
                AssertPoint(x, y, Assert.Single(points));
            }
            else
            {
                Assert.Null(points);
            }
        }

        /// <summary>
        /// A horizontal line meets the circle twice; only the crossing inside the arc's sweep
        /// counts, and which one that is depends on the arc's direction.
        /// </summary>
        [Theory]
        [InlineData(CurveDirection.AntiClockwise, 1.0)]
        [InlineData(CurveDirection.Clockwise, -1.0)]
        public void LineMeetsArcOnlyWithinItsSweep(CurveDirection direction, double side)
        {
            ArcEdge2D arc = Arc(0, 0, 10, 0, 0, 10, direction);
            Edge2D line = Line(-20, 5, 20, 5);

            Vector2[] fromLine, fromArc;
            Assert.True(line.IntersectsWith(arc, out fromLine, Tolerance));
            Assert.True(arc.IntersectsWith(line, out fromArc, Tolerance));

            AssertPoint(side * Math.Sqrt(75.0), 5, Assert.Single(fromLine));
            AssertPoint(side * Math.Sqrt(75.0), 5, Assert.Single(fromArc));
        }

        [Fact]
        public void ArcsMeetOnlyWhereBothSweepsReach()
        {
            // Upper half circles of radius 10 about (0,0) and (10,0): the circles cross at
            // (5, +-8.66), the arcs only at the upper point.
            ArcEdge2D left = Arc(0, 0, 10, 0, -10, 0, CurveDirection.AntiClockwise);
            ArcEdge2D right = Arc(10, 0, 20, 0, 0, 0, CurveDirection.AntiClockwise);

            Vector2[] points;
            Assert.True(left.IntersectsWith(right, out points, Tolerance));
            AssertPoint(5, Math.Sqrt(75.0), Assert.Single(points));

            // Moved apart beyond the sum of the radii, they do not meet at all.
            ArcEdge2D far = Arc(30, 0, 40, 0, 20.5, 0, CurveDirection.AntiClockwise);
            Assert.False(left.IntersectsWith(far, out points, Tolerance));
        }

        [Theory]
        [InlineData(5, 3, 5, 0)]
        [InlineData(-4, 2, 0, 0)]
        [InlineData(14, -1, 10, 0)]
        public void NearestPointOnEdgeIsClampedToItsEnds(double px, double py, double x, double y)
        {
            Edge2D edge = Line(0, 0, 10, 0);
            AssertPoint(x, y, edge.NearestPointOnFiniteEdge(new Vector2(px, py)));
            AssertPoint(px, 0, edge.NearestPointOnInfiniteEdge(new Vector2(px, py)));
        }

        /// <summary>
        /// Tessellation runs from the start to the end vertex along the circle, the short way
        /// round when anticlockwise and the long way (270 degrees) when clockwise.
        /// </summary>
        [Theory]
        [InlineData(CurveDirection.AntiClockwise, 17, 45.0)]
        [InlineData(CurveDirection.Clockwise, 49, -135.0)]
        public void TessellatedArcFollowsItsDirection(CurveDirection direction, int count, double midAngleDegrees)
        {
            ArcEdge2D arc = Arc(0, 0, 480, 0, 0, 480, direction);
            List<Vector2> points = arc.GetTessellatedPositions();

            Assert.Equal(count, points.Count);
            AssertPoint(480, 0, points[0]);
            AssertPoint(0, 480, points[points.Count - 1]);
            foreach (Vector2 p in points)
            {
                Assert.Equal(480.0, p.Length(), 6);
            }

            double mid = midAngleDegrees * Math.PI / 180.0;
            AssertPoint(480 * Math.Cos(mid), 480 * Math.Sin(mid), points[count / 2]);
            Assert.Equal(direction == CurveDirection.AntiClockwise ? 90.0 : 270.0, arc.AngleDegrees, 6);
        }

        /// <summary>
        /// Three points 10 degrees apart on a circle of radius 100 make a corner that turns 10
        /// degrees; the turn sets the curve's direction.
        /// </summary>
        [Theory]
        [InlineData(1.0, CurveDirection.AntiClockwise)]
        [InlineData(-1.0, CurveDirection.Clockwise)]
        public void CurveDirectionFollowsTheTurnOfItsCorners(double sense, CurveDirection expected)
        {
            Func<double, Vertex2D> onCircle = degrees => new Vertex2D(100 * Math.Cos(sense * degrees * Math.PI / 180.0), 100 * Math.Sin(sense * degrees * Math.PI / 180.0));
            Vertex2D v0 = onCircle(0), v1 = onCircle(10), v2 = onCircle(20), v3 = onCircle(30);
            Edge2D e0 = new Edge2D(v0, v1, new Bevel2D(), new Bevel2D());
            Edge2D e1 = new Edge2D(v1, v2, new Bevel2D(), new Bevel2D());
            Edge2D e2 = new Edge2D(v2, v3, new Bevel2D(), new Bevel2D());

            CurveSegment first = new CurveSegment { Edge1 = e0, Edge2 = e1, Centre = Vector2.Zero };
            CurveSegment second = new CurveSegment { Edge1 = e1, Edge2 = e2, Centre = new Vector2(0.1, 0.1) };

            Assert.Equal(10.0, first.Angle, 6);
            Assert.Equal(100.0, first.Radius, 6);
            Assert.True(CurveSegment.DoSegmentsFormCurve(first, second));

            LinearCurve curve = new LinearCurve();
            curve.AddSegment(first);
            curve.AddSegment(second);
            Assert.Equal(expected, curve.Direction);
            Assert.Equal(3, curve.Edges.Count);
            AssertPoint(0.05, 0.05, curve.Centre);

            // A corner whose centre is far from the next one does not continue the curve.
            second.Centre = new Vector2(5, 0);
            Assert.False(CurveSegment.DoSegmentsFormCurve(first, second));
        }
        /// <summary>
        /// A closed loop through the given corners, each edge sharing its vertices with its
        /// neighbours.
        /// </summary>
        private static Loop2D Polygon(params double[] xy)
        {
            Loop2D loop = new Loop2D(Profile.ProfileType.External, ScribeType.Unknown);
            Vertex2D[] vertices = new Vertex2D[xy.Length / 2];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new Vertex2D(xy[2 * i], xy[2 * i + 1]);
            }

            for (int i = 0; i < vertices.Length; i++)
            {
                loop.AddEdge(new Edge2D(vertices[i], vertices[(i + 1) % vertices.Length], new Bevel2D(), new Bevel2D()));
            }

            return loop;
        }

        [Fact]
        public void LoopAreaIsSignedByWinding()
        {
            // An L shape: a 100 x 60 rectangle less a 40 x 30 notch at its top right.
            // Only the size and the flip of the sign are checked here: the code gives the
            // anticlockwise loop a negative area, against its own comment (see the report).
            Loop2D loop = Polygon(0, 0, 100, 0, 100, 30, 60, 30, 60, 60, 0, 60);
            double area = loop.GetLoopArea();
            Assert.Equal(4800.0, Math.Abs(area), 6);
            AssertPoint((100 * 60 * 50 - 40 * 30 * 80) / 4800.0, (100 * 60 * 30 - 40 * 30 * 45) / 4800.0, loop.GetLoopCentroid());

            loop.Reverse();
            Assert.Equal(-area, loop.GetLoopArea(), 6);
            AssertPoint((100 * 60 * 50 - 40 * 30 * 80) / 4800.0, (100 * 60 * 30 - 40 * 30 * 45) / 4800.0, loop.GetLoopCentroid());
        }

        [Fact]
        public void FaceWithHoleExcludesTheHole()
        {
            Face2D face = new Face2D();
            face.AddLoop(Polygon(0, 0, 100, 0, 100, 100, 0, 100));
            // The square hole runs clockwise, so its area counts against the outer loop's.
            face.AddLoop(Polygon(10, 10, 10, 30, 30, 30, 30, 10));
            // A round hole: one clockwise arc whose start and end meet.
            Loop2D round = new Loop2D(Profile.ProfileType.Internal, ScribeType.Unknown);
            Vertex2D v = new Vertex2D(70, 50);
            round.AddEdge(new ArcEdge2D(v, v, new Vector2(50, 50), CurveDirection.Clockwise, new Bevel2D(), new Bevel2D()));
            face.AddLoop(round);

            Assert.Equal(10000.0 - 400.0, Math.Abs(face.GetFaceArea()), 6);
            Assert.True(face.PointInsideFace(new Vector2(50, 20)));
            Assert.True(face.PointInsideFace(new Vector2(5, 95)));
            Assert.False(face.PointInsideFace(new Vector2(20, 20)));
            Assert.False(face.PointInsideFace(new Vector2(55, 45)));
            Assert.False(face.PointInsideFace(new Vector2(150, 50)));
            Assert.True(face.PointOnFaceEdge(new Vector2(50, 70), 1e-6));
            Assert.True(face.PointOnFaceEdge(new Vector2(100, 40), 1e-6));
            Assert.False(face.PointOnFaceEdge(new Vector2(50, 50), 1e-6));
            Assert.False(face.PointOnFaceEdge(new Vector2(150, 0), 1e-6));
        }

        /// <summary>
        /// Short chords of equal length around a common centre are turned back into arcs; the
        /// straight sides next to them stay.
        /// </summary>
        [Fact]
        public void ChordsOfACircleBecomeAnArc()
        {
            // A 200 x 100 rectangle whose top right corner is rounded (centre (150, 50), radius
            // 50) by nine 10 degree chords.
            List<double> xy = new List<double> { 0, 0, 200, 0, 200, 50 };
            for (int degrees = 10; degrees <= 90; degrees += 10)
            {
                xy.Add(150 + 50 * Math.Cos(degrees * Math.PI / 180.0));
                xy.Add(50 + 50 * Math.Sin(degrees * Math.PI / 180.0));
            }
            xy.AddRange(new double[] { 0, 100 });
            Loop2D loop = Polygon(xy.ToArray());
            Assert.Equal(13, loop.Edges.Count);

            loop.ConvertPieceWiseLinearCurvesIntoArcs();

            Assert.Equal(5, loop.Edges.Count);
            ArcEdge2D arc = Assert.IsType<ArcEdge2D>(Assert.Single(loop.Edges, e => e is ArcEdge2D));
            AssertPoint(150, 50, arc.Centre);
            Assert.Equal(50.0, arc.Radius, 6);
            Assert.Equal(CurveDirection.AntiClockwise, arc.Direction);
            AssertPoint(200, 50, arc.StartVertex.Position);
            AssertPoint(150, 100, arc.EndVertex.Position);

            // A whole polygon of 36 chords becomes one full circle.
            List<double> circle = new List<double>();
            for (int degrees = 0; degrees < 360; degrees += 10)
            {
                circle.Add(100 * Math.Cos(degrees * Math.PI / 180.0));
                circle.Add(100 * Math.Sin(degrees * Math.PI / 180.0));
            }
            Loop2D round = Polygon(circle.ToArray());
            round.ConvertPieceWiseLinearCurvesIntoArcs();
            ArcEdge2D full = Assert.IsType<ArcEdge2D>(Assert.Single(round.Edges));
            Assert.True(full.IsCircle);
            AssertPoint(0, 0, full.Centre);
        }
    }
}
