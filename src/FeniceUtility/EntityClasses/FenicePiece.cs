using System.Collections.Generic;

namespace FeniceUtility.EntityClasses
{
    /// <summary>
    /// One piece of a Fenice file: the machine macros (notches and the like) it needs, in the
    /// order they are added.
    /// </summary>
    public class FenicePiece
    {
        #region Data

        private readonly List<FeniceMacro> mMacros = new List<FeniceMacro>();

        #endregion

        #region Properties

        /// <summary>
        /// The macros of the piece, in writing order.
        /// </summary>
        public List<FeniceMacro> Macros
        {
            get { return mMacros; }
        }

        #endregion
    }
}
