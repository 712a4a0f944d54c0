using TALLENEX.Shared.Model.Geometry;
using TALLENEX.Shared.Geometry;
using DstvClassLibrary.Model;
using TALLENEX.Applications.Cam.Shapes;

namespace TALLENEX.Applications.Cam.Geometry
{
    public enum CurveDirection : int
    {
        Clockwise, AntiClockwise
    }
}
