/*
 * Declares the enums for snapping and coordinate input, and SnapPointReference, which pairs a snap
 * point with a reference point and its ReferenceType.
 */
using TALLENEX.Applications.Cam.Drawing;

namespace TALLENEX.Applications.Cam
{
    public enum SnapType : int
    {
        None = 0,
        Vertex,
        EdgeIntersection,
        EdgePerpendicular,
        Edge,
        MidPoint,
        AlongAxes,
        Reference,
        End,
        Hole
    }

    public enum CoordInputMode: int
    {
        None = 0,
        RelativeLast,
        RelativeSnap,
        RelativeLint
    }

    /// <summary>
    /// The bits follow SnapType order, so flag = 1 &lt;&lt; (SnapType - 1); for example, Hole = 9
    /// maps to 1 &lt;&lt; 8 = 256. All covers seven of the nine flags and leaves out AlongAxes and
    /// Reference.
    /// </summary>
    [System.Flags]
    public enum SnapFlags : int
    {
        None = 0,
        Vertex = 1 << 0,
        EdgeIntersection = 1 << 1,
        EdgePerpendicular = 1 << 2,
        Edge = 1 << 3,
        MidPoint = 1 << 4,
        AlongAxes = 1 << 5,
        Reference = 1 << 6,
        End = 1 << 7,
        Hole = 1 << 8,
        All = Vertex | EdgeIntersection | EdgePerpendicular | Edge | MidPoint | End | Hole
    }

    public struct SnapPointReference
    {
        public TALLENEX.Shared.Geometry.Vector2 SnapPoint;
        public TALLENEX.Shared.Geometry.Vector2 ReferencePoint;
        public ReferenceType ReferenceType;
    }
}
