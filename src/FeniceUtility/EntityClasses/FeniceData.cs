using System.Collections.Generic;

namespace FeniceUtility.EntityClasses
{
    /// <summary>
    /// The content of one Fenice file: the pieces it holds, written in the order they are added.
    /// </summary>
    public class FeniceData
    {
        #region Data

        private readonly List<FenicePiece> mPieces = new List<FenicePiece>();

        #endregion

        #region Properties

        /// <summary>
        /// The pieces of the file, in writing order.
        /// </summary>
        public List<FenicePiece> Pieces
        {
            get { return mPieces; }
        }

        #endregion
    }
}
