/*
 * Represents one vertex of a split, with a position in the profile coordinates of the split's
 * face, a corner radius and a DSTV power code. The radius defaults to 0 and the power code to
 * undefined when the constructors don't supply them. ParentSplit is a public field that no
 * constructor sets, and Face and GetGlobalPosition both read it, so it must be assigned before
 * either is used.
 */
using TALLENEX.DSTV;
using TALLENEX.Shared.Geometry;
using DD = TALLENEX.Shared.Utility.DrawingHandler;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// Represents a vertex in the SIFI split, SFCN contour, etc...
    /// </summary>
    public class SplitPoint : ISelectable
    {
        private Vector2 mPosition;
        /// <summary>
        /// Public field; the two shorter constructors set it to 0.
        /// </summary>
        public double Radius;

        /// <summary>
        /// Must be assigned by the caller; a null value makes Face and GetGlobalPosition throw.
        /// </summary>
        public Split ParentSplit;

        public SplitPoint(Vector2 position)
        {
            mPosition = position;
            Radius = 0;
            PowerCode = DstvUtility.SLPowerCode.undefined;
        }

        public SplitPoint(Vector2 position, double radius)
        {
            mPosition = position;
            Radius = radius;
            PowerCode = DstvUtility.SLPowerCode.undefined;
        }

        public SplitPoint(Vector2 position, double radius, DstvUtility.SLPowerCode powerCode)
        {
            mPosition = position;
            Radius = radius;
            PowerCode = powerCode;
        }

        #region Public Methods
        public Vector2 GetGlobalPosition()
        {
            // The face comes from the parent split, and the parent's piece converts the local
            // position into global coordinates.
            return ParentSplit.ParentPiece.ConvertProfilePointToGlobalPoint(ParentSplit.Face, Position);
        }
        #endregion

        #region Implementation of ISelectable
        public bool IsMovable { get { return true; } }

        public Vector2 Position { get { return mPosition; } set { mPosition = value; } }
        public DstvUtility.SLPowerCode PowerCode { get; set; }
        public bool Selected { get; set; }
        public FaceType Face { get { return ParentSplit.Face; } }
        #endregion

        public SplitPoint Clone()
        {
            // The copy keeps the same ParentSplit reference, so it reports the same face until
            // that field is reassigned.
            return (SplitPoint)(this.MemberwiseClone());
        }
    }
}
