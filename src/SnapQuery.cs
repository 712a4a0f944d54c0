/*
 * Groups the data for a snap: the mouse position, optional original, snap and horizontal, vertical
 * and perpendicular reference points, and a snap type.
 */
using TALLENEX.Shared.Geometry;

namespace TALLENEX.Applications.Cam
{
    public class SnapQuery
    {
        public Vector2? OriginalPosition;
        public Vector2 MousePosition;
        public Vector2? SnapPosition;
        public Vector2? HorizontalReference;
        public Vector2? VerticalReference;
        public Vector2? PerpendicularReference;
        public SnapType SnapType;
    }
}
