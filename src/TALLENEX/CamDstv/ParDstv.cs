namespace TALLENEX.CamDstv
{
    using System;

    /// <summary>
    /// The parameters of DSTV output: which edition of the standard the file follows.
    /// </summary>
    [Serializable]
    public class ParDstv
    {
        #region Enumerations

        /// <summary>
        /// The notch output a DSTV file is saved with: ECT, the program's usual DSTV output in
        /// the 1998 layout, or StruCAMNotch, the alternative in the 1990 layout.
        /// </summary>
        public enum NotchVersion
        {
            /// <summary>
            /// The usual output: the 1998 layout, with the header's text lines and the bevels of
            /// the contours.
            /// </summary>
            ECT = 0,

            /// <summary>
            /// The alternative output: the 1990 layout, without text lines or bevels.
            /// </summary>
            StruCAMNotch
        }

        #endregion

        #region Constants

        /// <summary>
        /// The 1990 edition of the DSTV standard.
        /// </summary>
        public const int Standard1990 = 1990;

        /// <summary>
        /// The 1998 edition of the DSTV standard.
        /// </summary>
        public const int Standard1998 = 1998;

        #endregion

        #region Data

        private int mStandard = Standard1998;

        #endregion

        #region Properties

        /// <summary>
        /// The edition of the standard the file follows, 1990 or 1998. The 1998 layout adds four
        /// text lines to the header and the bevels to the contour lines.
        /// </summary>
        public int Standard
        {
            get { return mStandard; }
            set
            {
                if (value != Standard1990 && value != Standard1998)
                {
                    throw new ArgumentOutOfRangeException("value", value, "The DSTV standard is 1990 or 1998.");
                }
                mStandard = value;
            }
        }

        /// <summary>
        /// True when the file follows the 1998 layout.
        /// </summary>
        public bool Is1998Layout
        {
            get { return mStandard == Standard1998; }
        }

        #endregion
    }
}
