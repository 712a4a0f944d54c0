/*
 * Declares HoleOrigin (Near = 0, Centre = 1, Far = 2), converted through
 * CamLocalizedEnumTypeConverter.
 */
using TALLENEX.Applications.Cam;

namespace TALLENEX.Applications.Cam.Drawing
{
    [System.ComponentModel.TypeConverter(typeof(CamLocalizedEnumTypeConverter))]
    public enum HoleOrigin : int
    {
        Near,
        Centre,
        Far
    }
}
