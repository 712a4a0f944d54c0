namespace TALLENEX.StruCam
{
    using System;

    /// <summary>
    /// The contour of a scribe (a marked line) on a face, with where its DSTV dimensions are
    /// measured from.
    /// </summary>
    [Serializable]
    public class ScribeContour : Contour
    {
        private DimensionReference? mDstvDimensionalReference;

        /// <summary>
        /// Creates an empty scribe contour on a face of a piece.
        /// </summary>
        public ScribeContour(Piece parentPiece, Face face, DimensionReference? dstvDimensionalReference)
            : base(parentPiece, face)
        {
            mDstvDimensionalReference = dstvDimensionalReference;
        }

        /// <summary>
        /// Where the DSTV dimensions of the contour are measured from, or null for the default.
        /// </summary>
        public DimensionReference? DstvDimensionalReference
        {
            get { return mDstvDimensionalReference; }
            set { mDstvDimensionalReference = value; }
        }
    }
}
