/*
 * Declares CurveDirection, with Clockwise = 0 and AntiClockwise = 1.
 */
using TALLENEX.Shared.Geometry;

namespace TALLENEX.Applications.Cam.Geometry
{
    public enum CurveDirection : int
    {
        Clockwise, AntiClockwise
    }
}
