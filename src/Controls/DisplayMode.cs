/*
 * Declares DisplayMode, with StruCad = 0 and Dstv = 1.
 */
namespace TALLENEX.Applications.Cam.Controls
{
    public enum DisplayMode:int
    {
        StruCad, Dstv
    }
}
