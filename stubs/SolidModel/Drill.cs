// Stand-in for the solid-modelling kernel's Drill (TALLENEX.Shared.Geometry.SolidModel): holes,
// slots, pop marks and countersinks. The stand-in builds each hole's own solid, the body of
// material the drill takes away, and keeps it as the last hole drilled. It does not cut the plate:
// that would need the kernel's Boolean operations, which are not rebuilt here.
namespace TALLENEX.Shared.Geometry.SolidModel
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Drills holes into solids. Each call records the hole's solid for LastHoleDrilled.
    /// </summary>
    public static class Drill
    {
        private static BrepSolid msLastHoleDrilled;

        /// <summary>
        /// One end of a drilling: where the drill enters, which way it goes and its radius, and
        /// for a slot how far and which way the drill moves sideways.
        /// </summary>
        public class Hole
        {
            /// <summary>
            /// A round drill, or a square punch (a square of twice the radius).
            /// </summary>
            public enum HoleShape
            {
                Circle,
                Profile
            }

            private HoleShape mShape;
            private Vector3 mStart;
            private Vector3 mDirection;
            private double mRadius;

            /// <summary>
            /// A hole of the given shape entering at start and running along direction.
            /// </summary>
            public Hole(HoleShape shape, Vector3 start, Vector3 direction, double radius)
            {
                mShape = shape;
                mStart = start;
                mDirection = direction;
                mRadius = radius;
            }

            /// <summary>
            /// For a slot: from the hole centre to the centre of the slot's other end.
            /// </summary>
            public Vector3? SlotVector { get; set; }

            /// <summary>
            /// For a slot that is also widened: how far across the slot direction it reaches,
            /// centred on the line from the hole centre along SlotVector.
            /// </summary>
            public double? SlotHeight { get; set; }

            /// <summary>
            /// The slot's length along its direction, given with SlotHeight.
            /// </summary>
            public double? SlotLength { get; set; }

            /// <summary>
            /// The unit direction along the slot, given with SlotHeight.
            /// </summary>
            public Vector3? SlotDirectionVector { get; set; }

            internal HoleShape Shape
            {
                get { return mShape; }
            }

            internal Vector3 Start
            {
                get { return mStart; }
            }

            internal Vector3 Direction
            {
                get { return mDirection; }
            }

            internal double Radius
            {
                get { return mRadius; }
            }
        }

        /// <summary>
        /// The solid of the hole made by the last Drill call, or null before any. It faces out of
        /// the hole's own material; callers that want it to face the plate reverse it.
        /// </summary>
        public static BrepSolid LastHoleDrilled()
        {
            return msLastHoleDrilled;
        }

        /// <summary>
        /// A hole through a plate, from hole's entry to throughHole's entry on the far side. The
        /// bore runs from hole's radius at the entry to throughHole's at the exit.
        /// </summary>
        public static void DrillHole(BrepSolid solid, Hole hole, Hole throughHole, bool includeOnLayer)
        {
            double length = Depth(hole, throughHole);
            Record(solid, hole, new double[] { 0.0, length }, new double[] { hole.Radius, throughHole.Radius });
        }

        /// <summary>
        /// A hole that stops at depth along the hole's direction.
        /// </summary>
        public static void DrillBlindHole(BrepSolid solid, Hole hole, double depth, bool includeOnLayer)
        {
            Record(solid, hole, new double[] { 0.0, depth }, new double[] { hole.Radius, hole.Radius });
        }

        /// <summary>
        /// A pop mark: a cone from hole's radius at the surface to throughHole's radius where
        /// throughHole starts.
        /// </summary>
        public static void DrillPopMark(BrepSolid solid, Hole hole, Hole throughHole, bool includeOnLayer)
        {
            double depth = Depth(hole, throughHole);
            Record(solid, hole, new double[] { 0.0, depth }, new double[] { hole.Radius, throughHole.Radius });
        }

        /// <summary>
        /// A countersunk hole: the head (hole's radius) narrows to the bore (throughHole's radius)
        /// over sinkDepth, or for a bored head drops straight down sinkDepth and then steps in; the
        /// bore then runs on to throughHole's start.
        /// </summary>
        public static void DrillCountersunkHole(BrepSolid solid, Hole hole, Hole throughHole, double sinkDepth, bool bored, bool includeOnLayer)
        {
            double length = Depth(hole, throughHole);
            if (bored)
            {
                Record(solid, hole, new double[] { 0.0, sinkDepth, sinkDepth, length }, new double[] { hole.Radius, hole.Radius, throughHole.Radius, throughHole.Radius });
            }
            else
            {
                Record(solid, hole, new double[] { 0.0, sinkDepth, length }, new double[] { hole.Radius, throughHole.Radius, throughHole.Radius });
            }
        }

        /// <summary>
        /// How far throughHole's start lies from hole's start along hole's direction.
        /// </summary>
        private static double Depth(Hole hole, Hole throughHole)
        {
            if (throughHole == null)
            {
                throw new ArgumentNullException("throughHole");
            }
            return (throughHole.Start - hole.Start) % hole.Direction.GetNormalizedCopy();
        }

        /// <summary>
        /// Builds the hole's solid through its profile at each depth and records it.
        /// </summary>
        private static void Record(BrepSolid solid, Hole hole, double[] depths, double[] radii)
        {
            if (solid == null)
            {
                throw new ArgumentNullException("solid");
            }
            if (hole == null)
            {
                throw new ArgumentNullException("hole");
            }
            Vector3 direction = hole.Direction.GetNormalizedCopy();
            if (direction.Length() == 0.0 || depths[depths.Length - 1] <= 0.0)
            {
                throw new ArgumentException("A hole needs a direction and a depth.");
            }

            // The slot runs along xAxis; square holes line up with the piece length (Z) where
            // they can.
            Vector3 slot = hole.SlotVector.HasValue ? InPlane(hole.SlotVector.Value, direction) : Vector3.Zero;
            Vector3 xAxis;
            if (hole.SlotDirectionVector.HasValue && InPlane(hole.SlotDirectionVector.Value, direction).Length() > 1e-9)
            {
                xAxis = InPlane(hole.SlotDirectionVector.Value, direction).GetNormalizedCopy();
            }
            else if (slot.Length() > 1e-9)
            {
                xAxis = slot.GetNormalizedCopy();
            }
            else if (InPlane(Vector3.ZAxis, direction).Length() > 1e-9)
            {
                xAxis = InPlane(Vector3.ZAxis, direction).GetNormalizedCopy();
            }
            else
            {
                xAxis = Vectors.AnyPerpendicular(direction);
            }
            Vector3 yAxis = Vectors.Cross(direction, xAxis);
            double slotLength = slot % xAxis;
            double halfHeight = hole.SlotHeight.HasValue ? Math.Abs(hole.SlotHeight.Value) / 2.0 : 0.0;
            // A slot vector pointing back along the slot direction moves the core's start.
            double from = Math.Min(0.0, slotLength);
            double to = Math.Max(0.0, slotLength);

            List<List<Loop>> profiles = new List<List<Loop>>();
            List<Vector3> offsets = new List<Vector3>();
            for (int i = 0; i < depths.Length; i++)
            {
                double r = radii[i];
                if (!(r > 0.0))
                {
                    throw new ArgumentException("A hole radius must be greater than zero.");
                }
                double corner = (hole.Shape == Hole.HoleShape.Circle) ? r : 0.0;
                Loop loop = ProfileBuilder.RoundedPolygon(new double[,]
                {
                    { from - r, -halfHeight - r, corner }, { to + r, -halfHeight - r, corner },
                    { to + r, halfHeight + r, corner }, { from - r, halfHeight + r, corner }
                }, hole.Start, xAxis, yAxis);
                profiles.Add(new List<Loop> { loop });
                offsets.Add(direction * depths[i]);
            }

            List<Face> faces;
            if (!Sweep.Loft(new Plane(hole.Start, -direction), profiles, offsets, out faces))
            {
                throw new ArgumentException("The hole's profiles do not join up.");
            }
            msLastHoleDrilled = new BrepSolid(new Lump(new Shell[] { new Shell(faces.ToArray()) }));
        }

        private static Vector3 InPlane(Vector3 v, Vector3 normal)
        {
            return v - (normal * (v % normal));
        }
    }
}
