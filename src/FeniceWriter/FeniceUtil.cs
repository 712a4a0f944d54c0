using System;
using TALLENEX.Applications.Cam;

namespace FeniceWriter
{
    /// <summary>
    /// Helpers for building Fenice macros from the program's copes.
    /// </summary>
    public static class FeniceUtil
    {
        /// <summary>
        /// The code of a cope side within a macro name ("ND" + code + "01"): LW and RW for the
        /// left and right ends, TW and BW for the top and bottom sides. Throws for Unknown, All
        /// or a combination, which name no single side.
        /// </summary>
        public static string GetMacroSideCode(CopeSide side)
        {
            switch (side)
            {
                case CopeSide.Left:
                    return "LW";
                case CopeSide.Right:
                    return "RW";
                case CopeSide.Top:
                    return "TW";
                case CopeSide.Bot:
                    return "BW";
                default:
                    throw new ArgumentOutOfRangeException("side", side, "A macro side code needs a single cope side.");
            }
        }
    }
}
