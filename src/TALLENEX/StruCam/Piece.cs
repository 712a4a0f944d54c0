namespace TALLENEX.StruCam
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// One steel piece as read from or written to a machine file: its section and length, the
    /// header texts, and every feature on its faces (holes, cut profiles, scribes and stamps,
    /// bends, split lines) with the end mitres.
    /// </summary>
    /// <remarks>
    /// Every collection exists from construction, so a reader can add to it at once. The whole
    /// object graph is serializable, because the view deep-clones a piece before writing it out.
    /// </remarks>
    [Serializable]
    public class Piece
    {
        #region Constants

        /// <summary>
        /// The .cam file version a new piece is written as.
        /// </summary>
        public const int CurrentVersion = 30;

        #endregion

        #region Data

        private Section mSection = new Section();
        private double mLength;

        private string mMark = string.Empty;
        private string mContract = string.Empty;
        private string mRevision = string.Empty;
        private string mGrade = string.Empty;
        private string mOrderIdentification = string.Empty;
        private string mDrawingIdentification = string.Empty;
        private string mPhaseIdentification = string.Empty;
        private string mPieceIdentification = string.Empty;
        private int mQuantity = 1;
        private int mVersion = CurrentVersion;
        private double mWeightPerMetre;
        private double mSurfaceAreaPerMetre;
        private List<string> mUserAttributes = new List<string>();
        private List<string> mHeaderTexts = new List<string>();

        private List<Hole> mHoleList = new List<Hole>();
        private List<HoleGroup> mHoleGroups = new List<HoleGroup>();
        private List<Profile> mProfiles = new List<Profile>();
        private List<Fitting> mFittings = new List<Fitting>();
        private List<FittingGroup> mFittingGroups = new List<FittingGroup>();
        private List<Bend> mBends = new List<Bend>();
        private List<SLPolyLine> mSLPolyLines = new List<SLPolyLine>();
        private IList<double> mWebMitres = new List<double>() { 0.0, 0.0 };
        private IList<double> mFlangeMitres = new List<double>() { 0.0, 0.0 };
        private ShapeProfile mShapeProfileData;

        #endregion

        #region Properties - Section and header

        /// <summary>
        /// The cross-section. Never null.
        /// </summary>
        public Section Section
        {
            get { return mSection; }
            set { mSection = value ?? new Section(); }
        }

        /// <summary>
        /// The length of the piece.
        /// </summary>
        public double Length
        {
            get { return mLength; }
            set { mLength = value; }
        }

        /// <summary>
        /// The piece mark.
        /// </summary>
        public string Mark
        {
            get { return mMark; }
            set { mMark = value ?? string.Empty; }
        }

        /// <summary>
        /// The contract the piece belongs to.
        /// </summary>
        public string Contract
        {
            get { return mContract; }
            set { mContract = value ?? string.Empty; }
        }

        /// <summary>
        /// The revision of the piece.
        /// </summary>
        public string Revision
        {
            get { return mRevision; }
            set { mRevision = value ?? string.Empty; }
        }

        /// <summary>
        /// The steel grade (the DSTV steel quality).
        /// </summary>
        public string Grade
        {
            get { return mGrade; }
            set { mGrade = value ?? string.Empty; }
        }

        /// <summary>
        /// The DSTV order identification.
        /// </summary>
        public string OrderIdentification
        {
            get { return mOrderIdentification; }
            set { mOrderIdentification = value ?? string.Empty; }
        }

        /// <summary>
        /// The DSTV drawing identification.
        /// </summary>
        public string DrawingIdentification
        {
            get { return mDrawingIdentification; }
            set { mDrawingIdentification = value ?? string.Empty; }
        }

        /// <summary>
        /// The DSTV phase identification.
        /// </summary>
        public string PhaseIdentification
        {
            get { return mPhaseIdentification; }
            set { mPhaseIdentification = value ?? string.Empty; }
        }

        /// <summary>
        /// The DSTV piece identification.
        /// </summary>
        public string PieceIdentification
        {
            get { return mPieceIdentification; }
            set { mPieceIdentification = value ?? string.Empty; }
        }

        /// <summary>
        /// The number of pieces.
        /// </summary>
        public int Quantity
        {
            get { return mQuantity; }
            set { mQuantity = value; }
        }

        /// <summary>
        /// The .cam file version the piece was read from. A piece read from a file older than
        /// version 30 is saved as version 15, any other as version 30.
        /// </summary>
        public int Version
        {
            get { return mVersion; }
            set { mVersion = value; }
        }

        /// <summary>
        /// The weight per metre of the section (DSTV header).
        /// </summary>
        public double WeightPerMetre
        {
            get { return mWeightPerMetre; }
            set { mWeightPerMetre = value; }
        }

        /// <summary>
        /// The painting surface per metre of the section (DSTV header).
        /// </summary>
        public double SurfaceAreaPerMetre
        {
            get { return mSurfaceAreaPerMetre; }
            set { mSurfaceAreaPerMetre = value; }
        }

        /// <summary>
        /// The user attribute texts, in order. Never null.
        /// </summary>
        public List<string> UserAttributes
        {
            get { return mUserAttributes; }
            set { mUserAttributes = value ?? new List<string>(); }
        }

        /// <summary>
        /// The text lines of a DSTV header (the 1998 layout), in order, so that a piece read from
        /// a DSTV file is written back with them. Never null.
        /// </summary>
        public List<string> HeaderTexts
        {
            get { return mHeaderTexts; }
            set { mHeaderTexts = value ?? new List<string>(); }
        }

        #endregion

        #region Properties - Features

        /// <summary>
        /// Every hole record: holes, slots (a real hole and a virtual end hole sharing a SlotId),
        /// marks and the stamp position.
        /// </summary>
        public IList<Hole> HoleList
        {
            get { return mHoleList; }
        }

        /// <summary>
        /// The groups (rows, columns, arrays) that holes of HoleList belong to.
        /// </summary>
        public List<HoleGroup> HoleGroups
        {
            get { return mHoleGroups; }
        }

        /// <summary>
        /// The cut outlines on the faces, external and internal.
        /// </summary>
        public List<Profile> Profiles
        {
            get { return mProfiles; }
        }

        /// <summary>
        /// The scribe and stamp texts and the scribe contours.
        /// </summary>
        public List<Fitting> Fittings
        {
            get { return mFittings; }
        }

        /// <summary>
        /// The weld and layout marking groups of fittings.
        /// </summary>
        public List<FittingGroup> FittingGroups
        {
            get { return mFittingGroups; }
        }

        /// <summary>
        /// The bend lines.
        /// </summary>
        public List<Bend> Bends
        {
            get { return mBends; }
        }

        /// <summary>
        /// The split (SL) polylines.
        /// </summary>
        public List<SLPolyLine> SLPolyLines
        {
            get { return mSLPolyLines; }
        }

        /// <summary>
        /// The web end mitre angles in degrees: [0] at the start (leading edge), [1] at the end
        /// (trailing edge). Starts as two zeros.
        /// </summary>
        public IList<double> WebMitres
        {
            get { return mWebMitres; }
            set { mWebMitres = value ?? new List<double>() { 0.0, 0.0 }; }
        }

        /// <summary>
        /// The flange end mitre angles in degrees: [0] at the start, [1] at the end. Starts as two
        /// zeros.
        /// </summary>
        public IList<double> FlangeMitres
        {
            get { return mFlangeMitres; }
            set { mFlangeMitres = value ?? new List<double>() { 0.0, 0.0 }; }
        }

        /// <summary>
        /// The outline of a non-standard section, or null.
        /// </summary>
        public ShapeProfile ShapeProfileData
        {
            get { return mShapeProfileData; }
            set { mShapeProfileData = value; }
        }

        /// <summary>
        /// True when any external profile has points. Without one the view uses the full faces.
        /// </summary>
        public bool HasExternalContours
        {
            get
            {
                return mProfiles.Any(x => x.ProfileTypeSetting == Profile.ProfileType.External && x.ProfilePoints.Count > 0);
            }
        }

        #endregion

        #region Section kind

        /// <summary>
        /// True for a plate or flat (FLAT, PLT, FLT).
        /// </summary>
        public bool IsAPlate()
        {
            return ShapeIs("FLAT", "PLT", "FLT");
        }

        /// <summary>
        /// True for a channel (RSC, PFC).
        /// </summary>
        public bool IsAChannel()
        {
            return ShapeIs("RSC", "PFC");
        }

        /// <summary>
        /// True for an angle (RSA).
        /// </summary>
        public bool IsAAngle()
        {
            return ShapeIs("RSA");
        }

        /// <summary>
        /// True for a tee (TEE).
        /// </summary>
        public bool IsATee()
        {
            return ShapeIs("TEE");
        }

        private bool ShapeIs(params string[] codes)
        {
            string shape = mSection.Shape.Trim();
            return codes.Any(x => string.Equals(x, shape, StringComparison.OrdinalIgnoreCase));
        }

        #endregion

        #region Methods

        /// <summary>
        /// The profile on a face: its external profile when it has one, otherwise its first
        /// profile, or null when the face has none.
        /// </summary>
        public Profile GetProfile(Face face)
        {
            Profile external = mProfiles.FirstOrDefault(x => x.Face == face && x.ProfileTypeSetting == Profile.ProfileType.External);
            return external ?? mProfiles.FirstOrDefault(x => x.Face == face);
        }

        /// <summary>
        /// The height of a face across the piece: the section depth for the web faces (and for a
        /// feature with no face), the section width for the flanges. The flanges of an asymmetric
        /// beam (ASB) take their own widths from Parameters[1] (top) and Parameters[2] (bottom).
        /// </summary>
        public double GetFaceDepth(Face face)
        {
            bool asymmetric = ShapeIs("ASB");
            switch (face)
            {
                case Face.TopFlange:
                    return (asymmetric && mSection.Parameters.Count > 1) ? mSection.Parameters[1] : mSection.Width;
                case Face.BottomFlange:
                    return (asymmetric && mSection.Parameters.Count > 2) ? mSection.Parameters[2] : mSection.Width;
                default:
                    return mSection.Depth;
            }
        }

        /// <summary>
        /// The smallest and largest X of all profile points. With no profile points the piece runs
        /// from 0 to its length.
        /// </summary>
        public void CalculateXMaxMin(out double xMax, out double xMin)
        {
            xMax = double.MinValue;
            xMin = double.MaxValue;
            foreach (Profile profile in mProfiles)
            {
                foreach (ProfilePoint point in profile.ProfilePoints)
                {
                    xMax = Math.Max(xMax, point.X);
                    xMin = Math.Min(xMin, point.X);
                }
            }

            if (xMax < xMin)
            {
                xMin = 0.0;
                xMax = mLength;
            }
        }

        #endregion
    }
}
