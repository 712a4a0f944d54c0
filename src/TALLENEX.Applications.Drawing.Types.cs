/*
 * Internal enums for dimension text and direction, and for choosing which component parts get
 * drawn.
 */
namespace TALLENEX.Applications.Cam
{
    internal enum DimensionTextPosition : int
    {
        Parallel, Perpendicular
    }
    internal enum DimensionDirection : int
    {
        Vertical, Horizontal
    }

    /// <summary>
    /// Each part is one bit, from bit 0 to bit 11, so parts combine with |. All is the union of all
    /// twelve, 4095 (0xFFF).
    /// </summary>
    internal enum DrawComponentParts : int
    {
        Profiles = 0x1 << 0,
        ProfileOrigins = 0x1 << 1,
        Stamps = 0x1 << 2,
        Scribes = 0x1 << 3,
        Splits = 0x1 << 4,
        Holes = 0x1 << 5,
        Measurements = 0x1 << 6,
        HoleDimensions = 0x1 << 7,
        ProfileDimensions = 0x1 << 8,
        FaceNameLabel = 0x1 << 9,
        CopeLabels = 0x1 << 10,
        BorderArea = 0x1 << 11,
        All = Profiles | ProfileOrigins | Stamps | Scribes | Splits | Holes | Measurements | HoleDimensions | ProfileDimensions | FaceNameLabel | CopeLabels | BorderArea
    }
}
