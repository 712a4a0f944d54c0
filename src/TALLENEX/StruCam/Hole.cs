namespace TALLENEX.StruCam
{
    using System;

    /// <summary>
    /// One hole record of a piece: a hole, a slot, a mark, or the stamp position.
    /// </summary>
    /// <remarks>
    /// A slot is stored as two records that share a SlotId: the real hole at the slot's start
    /// (IsSlot set, with SlotLength, SlotHeight and SlotAngle) and a virtual hole at its far end
    /// (IsVirtual set, IsSlot clear). A record whose ToolType is Stamp is not a hole but the place
    /// where the piece mark is stamped.
    /// </remarks>
    [Serializable]
    public class Hole
    {
        #region Data

        private Piece mParentPiece;
        private Face mFace = Face.None;
        private double mX;
        private double mY;
        private double mDiameter;
        private ToolType mToolType = ToolType.Round;
        private char mHoleCode = 'R';
        private ProfileDirection mHoleDirection = ProfileDirection.XPositive;
        private DimensionReference? mDimReference;
        private double? mDepth;
        private double? mHeadDiameter;
        private double mCounterSunkAngle;
        private bool mIsSlot;
        private bool mIsVirtual;
        private int mSlotId;
        private double mSlotLength;
        private double mSlotHeight;
        private double mSlotAngle;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a round hole of a piece at the origin of no face.
        /// </summary>
        public Hole(Piece parentPiece)
        {
            mParentPiece = parentPiece;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The piece the hole belongs to.
        /// </summary>
        public Piece ParentPiece
        {
            get { return mParentPiece; }
        }

        /// <summary>
        /// The face the hole is on.
        /// </summary>
        public Face Face
        {
            get { return mFace; }
            set { mFace = value; }
        }

        /// <summary>
        /// X of the hole centre (the slot's start for a slot) on its face.
        /// </summary>
        public double X
        {
            get { return mX; }
            set { mX = value; }
        }

        /// <summary>
        /// Y of the hole centre (the slot's start for a slot) on its face.
        /// </summary>
        public double Y
        {
            get { return mY; }
            set { mY = value; }
        }

        /// <summary>
        /// The position of the hole on its face along the piece: the same as X.
        /// </summary>
        public double WorldX
        {
            get { return mX; }
        }

        /// <summary>
        /// The position of the hole on its face across the piece: the same as Y.
        /// </summary>
        public double WorldY
        {
            get { return mY; }
        }

        /// <summary>
        /// X of the far end of a slot: SlotLength along SlotAngle from X. Equals X for a hole that
        /// is not a slot.
        /// </summary>
        public double SlotX
        {
            get { return mIsSlot ? mX + mSlotLength * Math.Cos(SlotAngleRadians) : mX; }
        }

        /// <summary>
        /// Y of the far end of a slot: SlotLength along SlotAngle from Y. Equals Y for a hole that
        /// is not a slot.
        /// </summary>
        public double SlotY
        {
            get { return mIsSlot ? mY + mSlotLength * Math.Sin(SlotAngleRadians) : mY; }
        }

        /// <summary>
        /// The hole diameter.
        /// </summary>
        public double Diameter
        {
            get { return mDiameter; }
            set { mDiameter = value; }
        }

        /// <summary>
        /// The tool that makes the hole, or Stamp for the stamp position.
        /// </summary>
        public ToolType ToolType
        {
            get { return mToolType; }
            set { mToolType = value; }
        }

        /// <summary>
        /// The hole's kind as one letter: 'R' round, 'S' square, 'C' countersunk, 'M' mark.
        /// </summary>
        public char HoleCode
        {
            get { return mHoleCode; }
            set { mHoleCode = value; }
        }

        /// <summary>
        /// The direction the hole is machined in.
        /// </summary>
        public ProfileDirection HoleDirection
        {
            get { return mHoleDirection; }
            set { mHoleDirection = value; }
        }

        /// <summary>
        /// Where the DSTV dimensions of the hole are measured from, or null for the default.
        /// </summary>
        public DimensionReference? DimReference
        {
            get { return mDimReference; }
            set { mDimReference = value; }
        }

        /// <summary>
        /// The depth of a blind or countersunk hole, or null when not given.
        /// </summary>
        public double? Depth
        {
            get { return mDepth; }
            set { mDepth = value; }
        }

        /// <summary>
        /// The head diameter of a countersunk hole, or null when not given.
        /// </summary>
        public double? HeadDiameter
        {
            get { return mHeadDiameter; }
            set { mHeadDiameter = value; }
        }

        /// <summary>
        /// The countersink angle in degrees; 0 when not given.
        /// </summary>
        public double CounterSunkAngle
        {
            get { return mCounterSunkAngle; }
            set { mCounterSunkAngle = value; }
        }

        /// <summary>
        /// True for the real hole of a slot.
        /// </summary>
        public bool IsSlot
        {
            get { return mIsSlot; }
            set { mIsSlot = value; }
        }

        /// <summary>
        /// True for the virtual hole that marks the far end of a slot; it is not drawn or
        /// machined.
        /// </summary>
        public bool IsVirtual
        {
            get { return mIsVirtual; }
            set { mIsVirtual = value; }
        }

        /// <summary>
        /// True for the stamp position record (ToolType Stamp).
        /// </summary>
        public bool IsStamp
        {
            get { return mToolType == ToolType.Stamp; }
        }

        /// <summary>
        /// The number shared by the two records of a slot; 0 for other holes.
        /// </summary>
        public int SlotId
        {
            get { return mSlotId; }
            set { mSlotId = value; }
        }

        /// <summary>
        /// The distance between the centres of the two ends of a slot.
        /// </summary>
        public double SlotLength
        {
            get { return mSlotLength; }
            set { mSlotLength = value; }
        }

        /// <summary>
        /// The height of a slot across its length (for a blade slot, its length).
        /// </summary>
        public double SlotHeight
        {
            get { return mSlotHeight; }
            set { mSlotHeight = value; }
        }

        /// <summary>
        /// The angle of a slot in degrees, anticlockwise from the piece's X axis.
        /// </summary>
        public double SlotAngle
        {
            get { return mSlotAngle; }
            set { mSlotAngle = value; }
        }

        private double SlotAngleRadians
        {
            get { return mSlotAngle * Math.PI / 180.0; }
        }

        #endregion
    }
}
