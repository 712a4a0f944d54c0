namespace FeniceWriter
{
    /// <summary>
    /// What a <see cref="FeniceWriter"/> puts in the file besides each piece's codes.
    /// </summary>
    public class FeniceOutputOptions
    {
        #region Data

        private bool mOutputMacros;

        #endregion

        #region Properties

        /// <summary>
        /// Whether each piece's macros are written. Off by default, in which case only the
        /// pieces and their codes are.
        /// </summary>
        public bool OutputMacros
        {
            get { return mOutputMacros; }
            set { mOutputMacros = value; }
        }

        #endregion
    }
}
